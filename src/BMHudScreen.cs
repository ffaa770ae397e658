/*
 * Drives the in-level HUD every frame. The shown money eases toward the gameplay manager's money,
 * filling a score bar scaled to the three-star score and showing or hiding star icons as their
 * thresholds are crossed. A time bar drains and fades from green to red. In the last ten seconds
 * the clock icon pulses and a countdown sound loops, then a single alarm plays. On first enable
 * the HUD disables itself and loads the Goal scene. Pause, triggered by Escape or by losing focus,
 * stops the countdown, pauses gameplay and animations, and loads the Pause scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using FoodTruck;

namespace GalleNo.FoodTruck
{
	public class BMHudScreen : UIScreen
	{
		/// <summary>
		/// timeStart is the time bar color when full and timeEnd its color when empty; Update
		/// blends between them by the time left.
		/// </summary>
		private static Color timeStart = new Color (0.11f, 0.80f, 0.31f, 1.0f);
		private static Color timeEnd = new Color (0.97f, 0.055f, 0.055f, 1.0f);
		
		public Text moneyText;
		public Text customerText;
		public Image progressScore;
		public Image progressTime;
		public GameObject timeIcon;
		public AudioSource moneySound;
		public GameObject[] stars = new GameObject[3];
		public GameObject[] starsEmpty = new GameObject[3];
		public BMCustomerManager CustomerManager;
		public BackgroundEffect backgroundEffect;
		/// <summary>
		/// Tracks which stars are shown so SetActive is called only when a threshold is crossed.
		/// </summary>
		private bool[] visibleStars = new bool[3];

		private float visibleMoney;
		private bool clockAlarm = true;
		private int currentLevel;
		private int maxMoney;
		private float maxTime;
		private RectTransform timeIconRect;
		private AudioSource countdownAudio;

		private bool showGoal;


		void Awake ()
		{
			for (int i = 0; i < 3; ++i) {
				visibleStars [i] = false;
				stars [i].SetActive (false);
			}

			// showGoal stays true only until the first onEnable, so the goal popup opens once per
			// HUD load.
			showGoal = true;
		}
		
		public void Start ()
		{
			timeIconRect =  timeIcon.GetComponent<RectTransform> ();
			visibleMoney = 0;
			moneyText.text = "0";
			customerText.text = "0";
			progressScore.fillAmount = 0;
			progressTime.fillAmount = 1.0f;
			
			currentLevel = BMUserCareer.GetCurrentLevelID ();
			maxMoney = BMUserCareer.levelInfo[currentLevel].starsScore[2];
			maxTime =  BMUserCareer.levelInfo[currentLevel].time;

			BMLevelInfo levelInfo = BMUserCareer.levelInfo [currentLevel];
			float width = 108.0f;
			
			float lineLength = 50.0f;
			// Star positions are percentages of the three-star score, mapped to an offset from the
			// bar centre where 50% is 0 and each 50% spans 108 units.
			float starPos1 =  levelInfo.starsScore[0] * 100.0f / levelInfo.starsScore[2];
			float starPos2 =  levelInfo.starsScore[1] * 100.0f / levelInfo.starsScore[2];
			
			// Example: scores 100, 200 and 400 give star 1 at 25%, so (25 - 50) * 108 / 50 = -54;
			// star 2 at 50% sits at 0.
			starPos1 = (starPos1 - lineLength) * width / lineLength;
			starPos2 = (starPos2 - lineLength) * width / lineLength;
			
			RectTransform rect;
			rect = starsEmpty[0].GetComponent<RectTransform>();
			rect.anchoredPosition = new Vector2(starPos1, rect.anchoredPosition.y);
			
			rect = stars[0].GetComponent<RectTransform>();
			rect.anchoredPosition = new Vector2(starPos1, rect.anchoredPosition.y);
			
			rect = starsEmpty[1].GetComponent<RectTransform>();
			rect.anchoredPosition = new Vector2(starPos2, rect.anchoredPosition.y);
			
			rect = stars[1].GetComponent<RectTransform>();
			rect.anchoredPosition = new Vector2(starPos2, rect.anchoredPosition.y);

			countdownAudio = SoundsManager.GetSoundSource(SoundsName.countdown);
			clockAlarm = true;

			onEnable ();
		}


		public override void onEnable ()
		{
			base.onEnable ();

			UIScreen.currentScreen = this;

			// The HUD has just made itself the current screen, so the goal popup records it as its
			// parent and re-enables it on close.
			if (showGoal) {
				DisableScreen();
				LoadSceneAdditive (BMScenesList.Goal);
				showGoal = false;
			}
		}

		public override void EnableScreen() {
			base.EnableScreen ();
			// The background effect is on only while the HUD is disabled under another screen.
			backgroundEffect.Disable ();
		}

		public override void DisableScreen() {
			base.DisableScreen ();
			backgroundEffect.Enable ();
		}
		
		public void CallNextCustomer()
		{	
			CustomerManager.CallNextCustomer();
		}

		void Update()
		{
			// The money sound keeps playing while the shown amount lags behind the real money, and
			// stops once they match.
			if (visibleMoney != BMGameplayManager.GetMoney() && moneySound != null && !moneySound.isPlaying) {
				moneySound.Play();
			} else if (visibleMoney == BMGameplayManager.GetMoney() && moneySound != null && moneySound.isPlaying) {
				moneySound.Stop();
			}

			// The easing rate is at least 100 and rises to the size of the gap, so a gap of 50
			// uses 100 and a gap of 500 uses 500.
			float speed = 100;
			float diff = Mathf.Abs(visibleMoney - BMGameplayManager.GetMoney());

			if (diff > speed) {
				speed = diff;
			}

			visibleMoney = BMApplicationData.Lerp(visibleMoney, BMGameplayManager.GetMoney(), Time.deltaTime*speed * 1);
			int visibleMoneyInt = (int)visibleMoney;
			moneyText.text = "" + visibleMoneyInt;
			customerText.text = "" + BMGameplayManager.GetRemainderCustomers();
			// The score bar is the shown money as a fraction of the three-star score, clamped to
			// 0..1.
			float pr = visibleMoney / maxMoney; 

			pr = (pr < 0)? 0: pr;
			pr = (pr > 1)? 1: pr;

			progressScore.fillAmount = pr;

			for (int i = 0; i < 3; ++i) {
				// Uses the truncated shown money, so stars follow the counting animation and hide
				// again if the money drops below a threshold.
				if (!visibleStars [i] && visibleMoneyInt >= BMUserCareer.levelInfo [currentLevel].starsScore[i]) {
					visibleStars[i] = true;
					stars[i].SetActive(true);
				} else if (visibleStars [i] && visibleMoneyInt < BMUserCareer.levelInfo [currentLevel].starsScore[i]) {
					visibleStars[i] = false;
					stars[i].SetActive(false);
				}
			}

			// Fraction of time left, e.g. 90 of 120 seconds used gives 0.25.
			float prTime = 1.0f - (BMGameplayManager.GetLevelTime() / maxTime); 
			
			prTime = (prTime > 1)? 1: prTime;
			prTime = (prTime < 0)? 0: prTime;
			
			progressTime.fillAmount = prTime;

			if (prTime >= 0 && prTime <= 1.0f) {
				Color col = progressTime.color;
				// Each channel blends linearly; at 0.25 red is 0.97 + (0.11 - 0.97) * 0.25, about
				// 0.755.
				col.r = timeEnd.r + (timeStart.r - timeEnd.r) * prTime;
				col.g = timeEnd.g + (timeStart.g - timeEnd.g) * prTime;
				col.b = timeEnd.b + (timeStart.b - timeEnd.b) * prTime;
				col.a = timeEnd.a + (timeStart.a - timeEnd.a) * prTime;
				progressTime.color = col;
			}

			// Enters the final ten seconds of the manager's maximum time.
			if (BMGameplayManager.GetLevelTime () + 10 >= BMGameplayManager.GetLevelMaxTime ()) {				
				// The scale swings between 1 and 1.25 once per second.
				float scaleTime = 1 + ( 1 + Mathf.Sin (Time.time * 3.1415f * 2) ) / 2 * 0.25f;

				// The icon pulses only while customers remain; otherwise it stays at normal scale.
				if (BMGameplayManager.GetRemainderCustomers () > 0) {
					timeIconRect.localScale = new Vector3(scaleTime, scaleTime, 1);
				} else {
					timeIconRect.localScale = new Vector3(1, 1, 1);
				}

				if (countdownAudio != null) {
					// The countdown loops only during active play and stops while paused or after
					// the level ends.
					if (!BMGameplayManager.pause && !BMGameplayManager.endLevel) {
						if (!countdownAudio.isPlaying) {
							countdownAudio.Play ();
						}
					} else if (countdownAudio.isPlaying) {
						countdownAudio.Stop();
					}
				}

				if (BMGameplayManager.GetLevelTime () >= BMGameplayManager.GetLevelMaxTime ()) {
					if (countdownAudio != null) {
						countdownAudio.Stop();
					}

					// clockAlarm lets the alarm sound once per level; Start sets it back to true.
					if (clockAlarm) {
						SoundsManager.PlaySound(SoundsName.clock_alarm);
						clockAlarm = false;
					}
				}
			} 

			// IsEnable stops Escape from pausing again while the HUD is disabled beneath another
			// screen.
			if (Input.GetKeyDown (KeyCode.Escape) && IsEnable ()) {
				SoundsManager.PlaySound (SoundsName.menu1);
				Pause ();
			}
		}

		void OnApplicationFocus(bool hasFocus)
		{
			// Focus loss pauses only when the HUD is the current screen.
			if(!hasFocus && UIScreen.currentScreen != null && UIScreen.currentScreen.Equals(this))
			{	
				Pause();
			} 
		}

		void OnApplicationPause(bool pauseStatus)
		{
			if(pauseStatus&& UIScreen.currentScreen != null && UIScreen.currentScreen.Equals(this))
			{
				Pause();
			} 
		}
		
		
		public void Pause()
		{
			// Returns early when already paused or when the level has ended, so the Pause scene is
			// never loaded twice.
			if (BMGameplayManager.pause || BMGameplayManager.endLevel) {
				return;
			}

			if (countdownAudio != null) {
				countdownAudio.Stop();
			}

			SoundsManager.PlaySound (SoundsName.menu1);

			BMGameplayManager.pause = true;
			BMGameplayManager.pauseAnims (true);
			DisableScreen ();

			UIScreen.currentScreen = this;			

			LoadSceneAdditive (BMScenesList.Pause);
		}
	}
}
