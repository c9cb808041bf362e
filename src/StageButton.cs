/*
 * Holds a level-select button's name text, star text and lock overlay, which TollgateUICommand
 * fills in.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageButton : MonoBehaviour
{
    public Text txtName;
    public Text txtStar;
    public GameObject lockObj;
}
