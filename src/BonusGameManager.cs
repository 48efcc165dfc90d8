/*
 * A single lazily created instance maps bonus levels 1–5 to the SpinnerGame scene and 6–10 to
 * BoxesGame, and carries one bonus round from start to end. A bonus scene calls PlayBonusGame with
 * a callback, and BonusGamePanel later runs that callback through PreStartBonusGame. The scene
 * reports its result through EndBonusGame, which stores the credits. The panel's PreEndBonusGame
 * then sets the finished flag and returns to the main game, and SignGameStarted clears that flag.
 */
using System;
using System.Linq;
using UnityEngine;

public class BonusGameManager {
    private static BonusGameManager bonusGameManager;
    private BonusGame[] bonusGames;
    private bool gameFinished;
    private int mWinCredits;
    public Action OnBonusGamePreStart;

    public enum BonusGameType {
        SpinnerGame, BoxesGame
    }

    private BonusGameManager() {
        bonusGames = new BonusGame[] {
            new BonusGame(1, new Scene("SpinnerGame")),
            new BonusGame(2, new Scene("SpinnerGame")),
            new BonusGame(3, new Scene("SpinnerGame")),
            new BonusGame(4, new Scene("SpinnerGame")),
            new BonusGame(5, new Scene("SpinnerGame")),
            new BonusGame(6, new Scene("BoxesGame")),
            new BonusGame(7, new Scene("BoxesGame")),
            new BonusGame(8, new Scene("BoxesGame")),
            new BonusGame(9, new Scene("BoxesGame")),
            new BonusGame(10, new Scene("BoxesGame"))
        };
    }

    private static readonly object syncRoot = new object();

    public static BonusGameManager Instance {
        get {
            // Double-checked locking: the outer test skips the lock once the instance exists, and
            // the inner test stops two threads that both passed it from each creating one.
            if (bonusGameManager == null) {
                lock (syncRoot) {
                    if (bonusGameManager == null)
                        bonusGameManager = new BonusGameManager();
                }
            }
            return bonusGameManager;
        }
    }

    public BonusGame GetBonusGame(Level level) {
        // Matches level.Index against the stored levels 1–10; any other index returns null.
        return bonusGames.FirstOrDefault(b => b.Level == level.Index);
    }

    public BonusGame GetBonusGame(BonusGameType type) {
        int gameIndex = 0;
        if (type == BonusGameType.BoxesGame) {
            // Array positions are zero-based, so position 6 is the level-7 BoxesGame entry and
            // position 1 is the level-2 SpinnerGame entry.
            gameIndex = 6;
        } else {
            gameIndex = 1;
        }
        return bonusGames[gameIndex];
    }

    public void PreStartBonusGame() {
        if (OnBonusGamePreStart != null) {
            OnBonusGamePreStart();
        }
    }

    public void PreEndBonusGame() {
        gameFinished = true;
        if (LevelManager.Instance != null) {
            LevelManager.Instance.PlayMainGame();
        } else {
            SceneManager.LoadScene(new Scene("MainGame"));
        }
    }

    public void PlayBonusGame(string message, Action onBonusGamePreStart) {
        if (BonusGamePanel.Instance != null) {
            BonusGamePanel.Instance.PlayBonusGame(message);
        }
        // Assigned after the panel call but still in time, because the panel's coroutine waits 2
        // seconds before it calls PreStartBonusGame. Each call replaces the previous callback.
        OnBonusGamePreStart = onBonusGamePreStart;
    }

    public void EndBonusGame(string message, int winCredits) {
        mWinCredits = winCredits;
        if (BonusGamePanel.Instance != null) {
            BonusGamePanel.Instance.EndBonusGame(message);
        }
    }

    public void SignGameStarted() {
        gameFinished = false;
    }

    public bool IfGameFinished() {
        return gameFinished;
    }

    public int GetBonusWinCredits() {
        return mWinCredits;
    }
}
