/*
 * Runs the wheel bonus round. Start resets the wheel and pointer and asks BonusGameManager for the
 * intro notice, whose callback enables the spin button a second later. StartSpin launches Spin,
 * which starts StartRotate and the click sound. StartRotate slows the wheel while the pointer
 * bounces off each nail, then hands off to FixPosition. FixPosition eases the wheel onto a gap
 * centre, reads the prize and reports it.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Update also runs in the editor, so the Test preview moves the wheel and pointer there.
/// </summary>
[ExecuteInEditMode]
public class SpinnerGame : MonoBehaviour {
	public GameObject Pointer;
	public GameObject Wheel;
	public UIButton SpinButton;

	public bool Test = true; 
	public bool TestFixPosition = false;

	public float PointerLowestAngle = 15;
	public float PointerHighestAngle = 54;
	public float PointerRestoreAngle = 36;

	private float unitAngle;
	private float velocity;
	private int[] wheelNums = new[] { 600, 10, 100, 60, 160, 200, 50, 220, 80, 120};
	
	public int DecVelocity = 2;
	public int MaxVelocity = 700;
	public int SlowDownVelocity = 20;
	public float SlowDownDecVelocity = 0.1f;
	public int FixVelocity = 20;
	public float PlayTime = 1.5f;
	/// <summary>
	/// Half of the 9-degree nail spacing that 40 nails give, so the wheel starts on a gap centre.
	/// </summary>
	public float defaultEulerZ = 360.0f / 80.0f * 1f;//4.5
	public int NailNum = 40;
	private int playOneShotVelocity = 25;
	private bool isShouldPlaySound = true;

	void Start () {
		FunnelHelper.CreateGAFunnelEvent(SceneManager.TargetScene.SceneName + ":start:"
                                         + SceneManager.PreviousScene.SceneName);

		Wheel.transform.rotation = Quaternion.Euler(new Vector3(0, 0, this.defaultEulerZ));
		Pointer.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
		this.unitAngle = 360.0f / NailNum;
		SoundManager.Instance.PlaySound(Sound.Level8Background, false);
	    BonusGameManager.Instance.PlayBonusGame("Spin the \nWheel \nTo win big!", () => {
	        StartCoroutine(StartPlayGame());
	    });
	}

	IEnumerator StartPlayGame() {
        yield return new WaitForSeconds(1);
        SpinButton.enabled = true;
	}
	
	/// <summary>
	/// Straight line through (x1, y1) and (x2, y2), evaluated at wheelEulerZ; equal x values divide
	/// by zero.
	/// </summary>
	private float GetPointerEulerZ(float x1, float y1, float x2, float y2, float wheelEulerZ) {
		float k = (y2 - y1) / (x2 - x1);
		float b = y1 - k * x1;
		return k * wheelEulerZ + b;
	}

	private float GetPointerEulerZ(float wheelEulerZ,bool isFixPosition = false) {
		float k;
		if (isFixPosition) {
			float x2 = 0;
			float x1 = unitAngle;
			float y2 = this.PointerRestoreAngle;
			float y1 = 0;
			// Shifted by half a gap so the pointer rests at 0 on a gap centre: z 31.5 gives phase
			// 8.99 and pointer 36 − 4 × 8.99 ≈ 0.04.
			wheelEulerZ = (wheelEulerZ + unitAngle / 2 - 0.01f) % unitAngle;
			k = GetPointerEulerZ(x2, y2, x1, y1, wheelEulerZ);
		} else {
			float x1 = unitAngle;
			float x2 = 0;
			float y2 = PointerLowestAngle;
			float y1 = PointerHighestAngle;
			// The points (9, 15) and (0, 54) give a pointer of 54 − 4.33 × phase, so phase 6 gives
			// 28; larger results are capped below.
			wheelEulerZ %= unitAngle;
			k = this.GetPointerEulerZ(x1, y2, x2, y1, wheelEulerZ);
			if (k > PointerRestoreAngle) {
				k = PointerRestoreAngle;
				// Once the wheel is slow, the click loop stops and each capped stretch plays a
				// single SpinStop sound; isShouldPlaySound blocks repeats until the pointer drops
				// under the cap again.
				if (velocity < playOneShotVelocity && isShouldPlaySound) {
					isShouldPlaySound = false;
					StopCoroutine("PlayShotSound");
					SoundManager.Instance.StopSound(Sound.SpinStop);
					SoundManager.Instance.PlaySound(Sound.SpinStop, false);
				}
			} else {
				isShouldPlaySound = true;
			}
		}
		return k;
	}

	void Update () {
		if (Test) {
			float angle = Wheel.transform.rotation.eulerAngles.z - Time.deltaTime * velocity;
			Wheel.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
			float pointerAngle = this.GetPointerEulerZ(angle,TestFixPosition);
			Pointer.transform.rotation = Quaternion.Euler(new Vector3(0, 0, pointerAngle));
		}
	}

	public void StartSpin() {
		this.SpinButton.enabled = false;
		Test = false;
		TestFixPosition = false;
		// Stopping first keeps repeated calls from running two Spin coroutines.
		StopCoroutine("Spin");
		StartCoroutine("Spin");
	}

	IEnumerator Spin() {
		StopCoroutine("StartRotate");
		StartCoroutine("StartRotate");
		StopCoroutine("PlayShotSound");
		StartCoroutine("PlayShotSound");
		float time = Random.Range(PlayTime - 0.5f, PlayTime + 0.5f);
		yield return new WaitForSeconds(time);
		// StartRotate only decelerates below MaxVelocity, so the wheel runs at full speed for 1–2
		// seconds until this drop starts the slowdown. Velocity goes from 700 to 698, then falls
		// by 2 per frame to 18, then by 0.1 per frame until below 0.
		velocity -= DecVelocity;
	}

	IEnumerator StartRotate(){
		velocity = MaxVelocity;
		while (true) {
			if(velocity < SlowDownVelocity) {
				velocity -= SlowDownDecVelocity;
			} else if (velocity < MaxVelocity) {
				velocity -= DecVelocity;
			}

			float angle = Wheel.transform.rotation.eulerAngles.z - Time.deltaTime * velocity;
			Wheel.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
			float pointerAngle = this.GetPointerEulerZ(angle);
            Pointer.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, pointerAngle));
            if (velocity < 0) {
				StopCoroutine("StartRotate");
				StopCoroutine("FixPosition");
				StartCoroutine("FixPosition");
			}
			yield return null;
		}
	}

	IEnumerator FixPosition() {
		while (true) {
			// Turns the wheel back the other way at FixVelocity degrees per second.
			float angle = Wheel.transform.rotation.eulerAngles.z + Time.deltaTime * FixVelocity;
			Wheel.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
			float PointerAngle = this.GetPointerEulerZ(angle,true);
			Pointer.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, PointerAngle));
			// Near pointer rest, the wheel snaps to the centre of its current nail gap, e.g.
			// gapIndex 3 gives 31.5 degrees.
			if (PointerAngle < 2) {
				int gapIndex = (int)(angle / unitAngle);
				float targetAngle = (gapIndex + 0.5f) * unitAngle;
				Wheel.transform.rotation = Quaternion.Euler(new Vector3(0, 0, targetAngle));
				break;
			}
			yield return null;
		}
		// Uses 36-degree sectors centred on multiples of 36. For example, z 31.5 gives 49 / 36 = 1
		// and 10 credits, while z 355.5 gives 373 / 36 = 10, which wraps to 0 and 600 credits.
		int index = ((int)(Wheel.transform.eulerAngles.z + 18f) / 36) % wheelNums.Length;
		if (index >= 0 && index < wheelNums.Length) {
			int bonusWinCredits = this.wheelNums[index];
			GameWinPanel.instance.Play(WinType.BonusWin, false, bonusWinCredits, false);
			yield return new WaitForSeconds(5);
			// The win display stays up for 5 seconds; the player is credited and the bonus ended
			// only after it closes.
			GameWinPanel.instance.Stop();
            GamePlayer.Instance.SetBonusWin(bonusWinCredits);
		    BonusGameManager.Instance.EndBonusGame(string.Format("You won {0}!",bonusWinCredits), bonusWinCredits);
		}
	}

	/// <summary>
	/// Clicks every 0.03 seconds until GetPointerEulerZ stops it at low speed or Spin restarts it.
	/// </summary>
	IEnumerator PlayShotSound() {
		while (true) {
			SoundManager.Instance.StopSound(Sound.SpinStop);
			SoundManager.Instance.PlaySound(Sound.SpinStop, false);
			yield return new WaitForSeconds(0.03f);
        }
	}

	void OnDestroy() {
        FunnelHelper.CreateGAFunnelEvent(SceneManager.PreviousScene.SceneName + ":end:"
            + SceneManager.PrePreScene.SceneName);
    }
}
