/*
 * Decides, for one CSV spawn row, when an object should be created. CheckCreate is called with
 * elapsed time. It keeps returning false until StartTime has passed, then tries every CreateCD
 * seconds, and each try also has to pass a CreateRate percentage roll while CreatedNum is below
 * MaxNum. Example with isFirstIgnoreCD true, StartTime 3, CreateCD 5 and calls of 1 second each:
 * the first call tries at once, because the one-time ignore skips both the StartTime and the CD
 * checks. After that, tries happen only when TimeCounter reaches 5.
 */
using UnityEngine;

public class CreaterObj<T>  where T : LevelCreaterCsvData
{
    float TimeCounter;
    float TotalTimeCounter;
    int CreatedNum;
    T csvData;
    //是否已经忽略过开始时间检查（第一次检查忽略）
    bool IsHasIgnore = false;

    public CreaterObj(T _csvData)
    {
        this.csvData = _csvData;
    }

    public T GetCsvData
    {
        get
        {
            return csvData;
        }
    }
    /// <summary>
    /// 生成器的CD检查
    /// </summary>
    public bool CheckCreate(float deltaTime, bool isFirstIgnoreCD)
    {
        if (GameState.IsPause)
        {
            return false;
        }
        // Nothing accumulates while paused, so paused time never counts toward StartTime or the
        // CD.
        this.TotalTimeCounter += deltaTime;
        TimeCounter += deltaTime;
        //首次检查
        if (TotalTimeCounter < this.csvData.StartTime && !(isFirstIgnoreCD && !IsHasIgnore))
        {
            return false;
        }
        //下一次检查       
        bool res = false;
        if (TimeCounter >= csvData.CreateCD || ((CreatedNum == 0) && isFirstIgnoreCD && !IsHasIgnore))
        {
            // The counter resets and the one-time ignore is used up on every try, even when the
            // rate roll fails.
            TimeCounter = 0;
            IsHasIgnore = true;
            if (CheckRate())
            {
                res = true;
                CreatedNum += 1;
            }
        }

        return res;
    }
    /// <summary>
    /// 几率检查
    /// </summary>
    private bool CheckRate()
    {
        // rnd is 0 to 99 and passes when below CreateRate, so a rate of 0 never passes and a rate of
        // 100 always does.
        int rnd = Random.Range(0, 100);
        if (CreatedNum < csvData.MaxNum && rnd < csvData.CreateRate)
        {
            return true;
        }
        return false;
    }
}
