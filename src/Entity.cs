/*
 * Base MonoBehaviour for game objects. It keeps its config and model IDs XOR-masked in EncryInt,
 * loads its sprite from Resources by model ID, and gives subclasses an OnStart hook and a KillMe
 * teardown.
 */
using UnityEngine;

public class Entity:MonoBehaviour {

    EncryInt _ConfigID = new EncryInt(0);
    EncryInt _ModelID = new EncryInt(0);

    public int ConfigID { get
    {
        return _ConfigID.Value;
    }
        set { 
            _ConfigID.Value = value; 
        }
    }
    public string Name { get; set; }
    public int ModelID { get
    {
        return _ModelID.Value;
    }
    set { 
        _ModelID.Value = value; 
    }
    }

    public Sprite ModelSprite { get {

        string resPath = "Textures/Models/model_" + ModelID;
        // The sprite is loaded again on every read, and the result is null when no Sprite exists
        // at Textures/Models/model_ plus the ModelID.
        return Resources.Load(resPath, typeof(Sprite)) as Sprite;
        }
    }

    void Start()
    {
        OnStart();
    }

    void OnDestroy() {
        // Removes the observers registered with Notify under this object's instance ID.
        Notify.Instance.RemoveObserver(GetInstanceID(), null);
    }

    protected virtual void KillMe()
    {
        // Stops the object's iTween animations before the object is destroyed.
        iTween.Stop(gameObject);
        Destroy(gameObject);
    }

    protected void InitModel()
    {
        SpriteRenderer sr = gameObject.GetComponent<SpriteRenderer>();
        if (sr == null)
        {
            sr = gameObject.GetComponentInChildren<SpriteRenderer>();
        }
        // If neither the object nor any child has a SpriteRenderer, sr is null and this line
        // throws.
        sr.sprite = ModelSprite;
    }

    protected virtual void OnStart() { 
    }

}
