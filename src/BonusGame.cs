/*
 * Pairs a bonus level number with the scene that plays it; StartBonusGame loads that scene through
 * SceneManager.
 */
using UnityEngine;

public class BonusGame {
    private int level;
    private int bonusWinCredits;
    private float bonusSymbolPlayTime = 2f;

    /// <summary>
    /// Leaves Level at 0 and BonusGameScene unassigned.
    /// </summary>
    public BonusGame() {
    }

    public BonusGame(int level, Scene bonusGameScene) {
        this.level = level;
        this.BonusGameScene = bonusGameScene;
    }

    public int Level {
        get {
            return level;
        }
        private set {
            level = value;
        }
    }

    public Scene BonusGameScene {
        get;
        private set;
    }

    public void StartBonusGame() {
        SceneManager.LoadScene(BonusGameScene);
    }
}
