/*
 * Base class for timed spawners. Start builds a TimeCounter with 1 whose callback runs
 * OnCreateCheck and restarts the counter, so checks repeat. Update drives that counter with the
 * frame time except while GameState.IsPause is set. Subclasses override OnStart, which runs after
 * the counter is started, and OnCreateCheck, which does the spawning.
 */
using UnityEngine;

public class EntityCreater : MonoBehaviour
{
    public GameObject modelObj;
    public int xOffset;
    public int yOffset = 3;
    public int zOffset;
    protected TimeCounter checkCreateTimeCounter;

    // Use this for initialization
    void Start()
    {
        checkCreateTimeCounter = new TimeCounter(1, () =>
        {
            OnCreateCheck(checkCreateTimeCounter.DeltaTime);
            checkCreateTimeCounter.Start();
        });
        checkCreateTimeCounter.Start();
        OnStart();
    }

    void Update()
    {
        if (GameState.IsPause)
        {
            return;
        }

        checkCreateTimeCounter.Logic(Time.deltaTime);
    }

    private void OnDestroy()
    {
        // Drops any observers registered under this object's instance ID.
        Notify.Instance.RemoveObserver(GetInstanceID());
    }

    protected virtual void OnCreateCheck(float deltaTime)
    {

    }
    protected virtual void OnStart()
    {

    }

    protected void InitModelProp(GameObject entityObj, Entity entity)
    {
    }

    protected GameObject CreateModelObj(GameObject _modelObj = null)
    {
        if (_modelObj == null)
        {
            _modelObj = modelObj;
        }
        // Uses the inspector offset fields, unlike a bare GetOffsetVector3 call, which falls back
        // to the parameter defaults 0, 3 and 0.
        Vector3 offsetVec = GetOffsetVector3(xOffset, yOffset, zOffset);
        GameObject itemModelObj = GameObject.Instantiate(_modelObj, offsetVec, transform.rotation);
        return itemModelObj;
    }

    /// <summary>
    /// Random.Range with ints excludes the maximum, so an offset of 3 gives -3 to 2. An offset of 0
    /// gives exactly 0.
    /// </summary>
    protected Vector3 GetOffsetVector3(int xOffset = 0, int yOffset = 3, int zOffset = 0)
    {
        return new Vector3(transform.position.x +
            Random.Range(-xOffset, xOffset),
            transform.position.y + Random.Range(-yOffset, yOffset),
            transform.position.z + Random.Range(-zOffset, zOffset));
    }
}
