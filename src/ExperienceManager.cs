/*
 * Maps a player's total spun credits to one of eleven grades using cumulative thresholds, reports
 * progress within the current grade and detects when the grade has risen. Awake seeds both the
 * current and the last grade from GamePlayer. GetGradeProgressValue refreshes the current grade,
 * and a later IsLevelUp compares it with the last grade and then records it, so each rise is
 * reported once.
 */
using UnityEngine;

/// <summary>
/// Management the player profile
/// </summary>
public class ExperienceManager : MonoBehaviour
{
    
    /// <summary>
    /// Cumulative thresholds: entry k is where grade k+1 begins, so 2000 credits reach grade 2.
    /// </summary>
    private int[] gradeExpValue = new int[] { 0, 2000, 8000, 26000, 80000, 242000, 728000, 2186000, 6560000, 19682000, 59048000 };

    private int currentGradeNum = 1;
    private int lastGradeNum = 1;
    private bool isLevelUp = false;
    /** 游戏等级 */
    public enum GameGrade
    {
        Grade1 = 1, Grade2, Grade3, Grade4, Grade5, Grade6, Grade7, Grade8, Grade9, Grade10, Grade11
    }

    public static ExperienceManager Instance = null;

    void Awake()
    {
        Instance = this;
        currentGradeNum = GetCurrentGradeNum(GamePlayer.Instance.GetTotalSpinedCredits());
        lastGradeNum = currentGradeNum;
    }

    // Use this for initialization
    void Start()
    {

    }

    public int GetCurrentGrade()
    {
        return GetCurrentGradeNum(LocalUserAccount.GetInstance().totalspinedcredits);
    }

    private int GetCurrentGradeNum(int currentTotalSpinedCredits)
    {
        // Returns the first grade whose upper threshold exceeds the credits. For example, 5000
        // gives grade 2, and 59048000 or more gives 11.
        return currentTotalSpinedCredits < gradeExpValue[1] ? 1
            : (currentTotalSpinedCredits < gradeExpValue[2] ? 2
            : (currentTotalSpinedCredits < gradeExpValue[3] ? 3
            : (currentTotalSpinedCredits < gradeExpValue[4] ? 4
            : (currentTotalSpinedCredits < gradeExpValue[5] ? 5
            : (currentTotalSpinedCredits < gradeExpValue[6] ? 6
            : (currentTotalSpinedCredits < gradeExpValue[7] ? 7
            : (currentTotalSpinedCredits < gradeExpValue[8] ? 8
            : (currentTotalSpinedCredits < gradeExpValue[9] ? 9
            : (currentTotalSpinedCredits < gradeExpValue[10] ? 10 : 11)))))))));
    }

    /** get the progress value in the current level */
    public float GetGradeProgressValue(int currentTotalSpinedCredits)
    {
        currentGradeNum = GetCurrentGradeNum(currentTotalSpinedCredits);
        float gradeRange = 0f;
        if (currentGradeNum == 11)
        {
            gradeRange = 0f;
        }
        else
        {
            // For 5000 credits in grade 2 this is (5000-2000)/(8000-2000) = 0.5; grade 11 has no
            // upper threshold and reports 0.
            gradeRange = (float)(currentTotalSpinedCredits - gradeExpValue[currentGradeNum - 1]) / (float)(gradeExpValue[currentGradeNum] - gradeExpValue[currentGradeNum - 1]);
        }
        return gradeRange;
    }

    /**
     * whether the player level up after every spin and plus credit 
     */
    public bool IsLevelUp()
    {
        // Without a fresh GetGradeProgressValue call in between, a second call returns false.
        isLevelUp = currentGradeNum > lastGradeNum ? true : false;
        lastGradeNum = currentGradeNum;
        return isLevelUp;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
