/// <summary>
/// 时间倒计时工具类
/// </summary>
/// <summary>
/// A one-shot countdown. It stays idle until Start is called, and then runs the callback once when
/// the time elapses.
/// </summary>
public class TimeCounter
{
    private float Counter;

    private bool _IsComplete = true;

    /// <summary>
    /// dt时间
    /// </summary>
    public float DeltaTime
    {
        get { return this.Counter; }
    }

    public bool IsComplete
    {
        get { return this._IsComplete; }
    }

    public bool IsDead
    {
        get;
        set;
    }

    public float ContinueTime
    {
        get;
        set;
    }

    public TimeCompleteDelegate callback
    {
        get;
        set;
    }

    public TimeCounter(float _continueTime, TimeCompleteDelegate _callback)
    {
        this.ContinueTime = _continueTime;
        this.callback = _callback;
        this.IsDead = false;
    }

    public void Logic(float dt)
    {
        if (_IsComplete)
        {
            return;
        }
        Counter += dt;
        if (Counter >= ContinueTime)
        {
            _IsComplete = true;
            if (callback != null)
            {
                callback();
            }
        }
    }
    /// <summary>
    /// A duration of 0 or less keeps the previous ContinueTime.
    /// </summary>
    public void Start(float _ContinueTime = 0)
    {
        Counter = 0;
        _IsComplete = false;
        if (_ContinueTime > 0)
        {
            this.ContinueTime = _ContinueTime;
        }
    }
    /// <summary>
    /// 强制回调
    /// </summary>
    public void ForceCallback()
    {

        if (callback != null)
        {
            callback();
        }

    }
}
