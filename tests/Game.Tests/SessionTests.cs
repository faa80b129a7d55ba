/*
 * Plays whole runs through GameBoot with tilts set on the fake accelerometer and with clicks. At
 * each stage it checks the session's status, scoring, logged lines and HUD text: take-off, flight
 * over timers and milestones, time-out, landing, and the results with replay or quit.
 * SessionRuleTests instead loads the session's assets from the streaming-assets folder and drives
 * triggers, the countdown, the scoring streak and the kept best run directly, running their
 * coroutines to the end with Run. Waits go through Host.RunUntil with a time limit, so a stage
 * that never comes fails with a message instead of hanging.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Modules.Map.Triggers;
using Networking;
using Players;
using Scoring;
using TimeManagement;
using Modules.GameLoop;
using Modules.Map;
using Modules.UI;
using UnityEngine;
using Util;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	/// <summary>
	/// A whole run, played the way the runner plays it: tilts of the device and clicks.
	/// </summary>
	public class SessionTests
	{
		/// <summary>
		/// The ?. makes a missing object count as not in the state instead of throwing.
		/// </summary>
		private static bool InState(string obj, string state) =>
			GameObject.Find(obj)?.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state) == true;

		private static bool Active(string name) => GameObject.Find(name) != null;

		/// <summary>
		/// Holds the pull tilt until the map is running, then levels off so the rest of the run
		/// flies straight.
		/// </summary>
		private static void TakeOff(GameStatus status)
		{
			Input.SetAcceleration(GameBoot.Pull);
			Assert.True(Host.RunUntil(() => status.MapState == EMapState.Running, 20), "the flight never starts");
			Input.SetAcceleration(GameBoot.Level);
		}

		private static void RunUntilResults(GameBoot game) =>
			Assert.True(Host.RunUntil(() => GameBoot.UI.IsViewRevealed(EScreen.ResultsScreenView) && !GameBoot.UI.IsTransitioning(), 60));

		[Fact]
		public void ThePullAfterTheMinimumTimeTakesOffWithTheBonusOfItsCurve()
		{
			var game = new GameBoot();
			GameStatus status = game.StartRun();

			// The take-off stages come in this order, each within a few seconds of the last, and
			// the pull prompt appears only once a take-off is possible.
			Assert.True(Host.RunUntil(() => InState("WrightVisual(Clone)", "StartEngine"), 5), "the engine never starts");
			Assert.True(Host.RunUntil(() => InState("CounterWeight", "Drop"), 5), "the counterweight never drops");
			Assert.True(game.RunUntilLogged("[sound] play engine_wright", 3));
			Assert.True(Host.RunUntil(() => Active("PullPromptMobile"), 3), "cantakeoff shows no pull prompt");
			Assert.False(Active("Trail"));

			TakeOff(status);

			// A pull just after the two-second minimum: 500 × a curve from 1 at the minimum to 0.2 at the maximum.
			Assert.InRange(status.Scoring.GetScore("takeoff"), 495, 500);
			Assert.Equal("Perfect take-off!", GameBoot.Text("TakeOffFeedbackText"));
			Assert.True(game.Logged("[sound] play successtakeoff"));
			Assert.False(Active("PullPromptMobile"));
			// After take-off the prompt hides and the trail shows.
			Assert.True(Active("Trail"));
			Assert.True(InState("WrightVisual(Clone)", "TakeOff"));
		}

		[Fact]
		public void APullBeforeTheMinimumTimeDoesNotTakeOffAndNoPullIsForcedAtTheMaximum()
		{
			var early = new GameBoot();
			GameStatus status = early.StartRun();
			// The pull is held from before the counterweight drops.
			Input.SetAcceleration(GameBoot.Pull);
			Assert.True(Host.RunUntil(() => InState("CounterWeight", "Drop"), 10));
			Host.Run(1.95f);
			Assert.False(early.Logged("successtakeoff"), "took off before the minimum time");
			Host.Run(0.1f);
			// The same held pull takes off between 1.95 and 2.05 s after the drop, so the minimum
			// is counted from the drop.
			Assert.True(early.Logged("successtakeoff"), "the same pull after the minimum time did not take off");

			var late = new GameBoot();
			status = late.StartRun();
			Assert.True(Host.RunUntil(() => InState("CounterWeight", "Drop"), 10));
			float dropped = Time.time, start = status.Aircraft.Position.z;
			// Twice the frames a second: the run still covers its 300 m (60 m/s after a 2 s ramp).
			Time.timeScale = 0.5f;
			Assert.True(late.RunUntilLogged("successtakeoff", 15));
			// A 2 s ramp to 60 m/s covers 60 m, and the remaining 240 m at 60 m/s take 4 s, so the
			// unpulled run ends 6 s of game time after the drop.
			Assert.InRange(Time.time - dropped, 6f, 6.05f);
			Assert.InRange(status.Aircraft.Position.z - start, 295f, 305f);
			// With no pull the score takes the curve's floor: 500 × 0.2 = 100.
			Assert.Equal(100, status.Scoring.GetScore("takeoff"));
			Assert.Equal("Good take-off", GameBoot.Text("TakeOffFeedbackText"));
		}

		[Fact]
		public void TheFlightFollowsTheTiltScoresItsDistanceCountsDownAndChangesAircraftAtTheMilestone()
		{
			var game = new GameBoot();
			GameStatus status = game.StartRun();
			int collected = 0;
			status.Events.AddListener(new EventId("TimerCollected"), () => collected++);
			TakeOff(status);
			float remaining = status.TimeManager.RemainingTime;

			Input.SetAcceleration(new Vector3(1, 0, -0.65f));
			Host.Run(2f);
			float right = status.Aircraft.Position.x;
			// Full right tilt for two seconds moves the aircraft right, staying within half the
			// map's width.
			Assert.InRange(right, 0.5f, status.MapSize.x / 2);
			Input.SetAcceleration(new Vector3(-1, 0, -0.65f));
			Host.Run(2f);
			Assert.InRange(status.Aircraft.Position.x, -status.MapSize.x / 2, right - 0.5f);

			Assert.InRange(status.TotalDistance, 200f, 600f);
			// MapPercent is the distance over the last section's end, 1200 m.
			Assert.Equal(status.TotalDistance / 1200f, status.MapPercent, 3);
			Assert.True(status.Scoring.GetScore("distance") > 0);
			// Four seconds of countdown, plus two for each timer collected meanwhile.
			Assert.Equal(remaining - 4 + 2 * collected, status.TimeManager.RemainingTime, 1);
			Assert.Equal(status.Scoring.RealTimeScore.ToString(), GameBoot.Text("Score"));
			Assert.InRange(float.Parse(GameBoot.Text("TimeLeft")), status.TimeManager.RemainingTime - 0.05f, status.TimeManager.RemainingTime + 0.1f);
			Assert.Equal(status.Scoring.CurrentMultiplier.ToString(), GameBoot.Text("MultiplierValue"));
			Assert.Equal(new[] { 600f, 900f, 1200f }, status.GameSections);
			// The first section fills the timeline's first segment, from 0 to 0.5.
			Host.Step();
			// With 300 m flown, for example, the bar reads 300 / 600 × 0.5 = 0.25.
			Assert.Equal(status.TotalDistance / 600f * 0.5f, GameObject.Find("Progress").GetComponent<UnityEngine.UI.Image>().fillAmount, 2);

			Assert.True(Host.RunUntil(() => status.AircraftParameters.AircraftName == "Learjet 23", 10), "no milestone");
			// The change to the second aircraft happens just past the 600 m section end.
			Assert.InRange(status.MapDistance, 600f, 620f);
			Assert.True(game.Logged("[flurry] milestone_reached {milestones=1963_Learjet 23}"));
			Assert.True(Host.RunUntil(() => Active("LearjetVisual(Clone)") && !Active("WrightVisual(Clone)"), 3));
			Assert.Equal("Learjet 23", GameBoot.Text("AircraftName"));
			Assert.True(game.Logged("[sound] stop engine_wright") && game.Logged("[sound] play engine_learjet"));
		}

		[Fact]
		public void ATimerFlownIntoScoresAndRaisesTheMultiplierAndOnePassedResetsIt()
		{
			var game = new GameBoot();
			GameStatus status = game.StartRun();
			int collected = 0, missed = 0;
			status.Events.AddListener(new EventId("TimerCollected"), () => collected++);
			status.Events.AddListener(new EventId("TimerMissed"), () => missed++);
			TakeOff(status);

			// Flown level, the first timer is passed and the next three are flown into.
			float before = 0;
			// Records the remaining time on each frame before the first collection, so the
			// difference below is that timer's bonus less one frame of countdown.
			Assert.True(Host.RunUntil(() => { if (collected == 1) return true; before = status.TimeManager.RemainingTime; return false; }, 10));
			Assert.Equal(1, missed);
			Assert.InRange(status.TimeManager.RemainingTime - before, 1.95f, 2f);
			Assert.Equal(100, status.Scoring.GetScore("collectible"));
			Assert.True(game.RunUntilLogged("[sound] play timercollected", 1));
			Assert.True(Host.RunUntil(() => collected == 2, 10));
			Assert.Equal(2, status.Scoring.CurrentMultiplier);
			Assert.True(game.RunUntilLogged("[sound] play multiplierincrease", 1));
			Assert.True(Host.RunUntil(() => collected == 3, 10));
			// 100 at ×1 for the first, 100 at ×1 for the second, which then raises the multiplier
			// to 2, and 200 for the third: 400.
			Assert.Equal(400, status.Scoring.GetScore("collectible"));
			Assert.False(game.Logged("multiplierdecrease"));

			Assert.True(Host.RunUntil(() => missed == 2, 10));
			// A passed timer clears the streak and drops the multiplier back to 1.
			Assert.Equal(0, status.Scoring.SuccessiveTokenCollected);
			Assert.Equal(1, status.Scoring.CurrentMultiplier);
			Assert.True(game.RunUntilLogged("[sound] play multiplierdecrease", 1));
			Assert.Equal("1", GameBoot.Text("MultiplierValue"));
		}

		[Fact]
		public void WhenTheTimeRunsOutTheControlsGoDeadAndTheNextMilestoneIsSkipped()
		{
			var game = new GameBoot();
			GameStatus status = game.StartRun();

			// Banked left and diving from the start, this run passes all timers but one.
			Input.SetAcceleration(new Vector3(-1, 0, -1));
			Assert.True(Host.RunUntil(() => status.MapState == EMapState.Running, 20));
			// The countdown runs out somewhere between the 600 and 900 m section ends.
			Assert.True(Host.RunUntil(() => status.TimeManager.TimeOut, 20), "the time never runs out");
			Assert.InRange(status.MapDistance, 600f, 900f);
			Host.Step();
			// One frame later the session has swapped to the time-out settings, which zero pitch
			// and roll whatever the tilt.
			Assert.Equal("TimeOutInput", status.Input.name);
			Assert.Equal((0f, 0f), ((float)status.ReadInputs().Pitch, (float)status.ReadInputs().Roll));

			Assert.True(Host.RunUntil(() => status.MapState == EMapState.Complete, 10));
			Assert.Equal("Learjet 23", status.AircraftParameters.AircraftName);
			// The map completes without reaching the milestone of the next section.
			Assert.False(game.Logged("milestones=1991_CRJ100"));
			RunUntilResults(game);
			// No time is left, so the time bonus is 0.
			Assert.Equal(0, status.Scoring.GetScore("time"));
			Assert.Equal("00:00", GameBoot.Text("ClockValue"));
		}

		[Fact]
		public void SinkingToTheTriggerHeightLandsOnTheZoneBelowAndTheTarmacRollsToAStop()
		{
			var game = new GameBoot();
			GameStatus status = game.StartRun();
			bool perfect = false, stopped = false;
			status.Events.AddListener(new EventId("perfectlanding"), () => perfect = true);
			status.Events.AddListener(new EventId("landingstopmoving"), () => stopped = true);
			TakeOff(status);

			// Level flight after take-off sinks onto the landing target; the wheel screech marks
			// touchdown.
			Assert.True(game.RunUntilLogged("[sound] play wheelscreech", 40));
			Assert.InRange(status.Aircraft.Position.y, 0f, 1f);
			Assert.True(perfect);
			Assert.Equal(500, status.Scoring.GetScore("landing"));
			Assert.Equal("Perfect landing!", GameBoot.Text("LandingFeedbackText"));
			Assert.True(Active("Fireworks"));
			Assert.True(InState("LandingTarget(Clone)", "Landed"));
			Assert.False(Active("Trail"));
			float touchdown = status.Aircraft.Position.z;

			Assert.True(Host.RunUntil(() => stopped, 5), "the aircraft never stops");
			// The aircraft rolls 50 to 70 m on the tarmac before the stop event.
			Assert.InRange(status.Aircraft.Position.z - touchdown, 50f, 70f);
			Assert.True(game.Logged("[sound] play fireworks") && game.Logged("[sound] stop engine_crj"));
		}

		[Theory]
		[InlineData(-0.8f, "greatlanding", 300, "Great landing!")]
		[InlineData(-1f, "goodlanding", 100, "Good landing")]
		public void ADivingApproachTouchesDownShortInALesserZone(float tilt, string landingEvent, int points, string word)
		{
			var game = new GameBoot();
			GameStatus status = game.StartRun();
			bool fired = false;
			status.Events.AddListener(new EventId(landingEvent), () => fired = true);
			TakeOff(status);
			Assert.True(Host.RunUntil(() => GameBoot.UI.IsViewRevealed(EScreen.LandingScreenView), 40));

			// The dive starts once the landing view is up and brings the touchdown short of the
			// perfect zone; the steeper -1 lands in the lower zone.
			Input.SetAcceleration(new Vector3(0, 0, tilt));
			Assert.True(game.RunUntilLogged("[sound] play wheelscreech", 10));

			Assert.True(fired);
			Assert.Equal(points, status.Scoring.GetScore("landing"));
			Assert.Equal(word, GameBoot.Text("LandingFeedbackText"));
		}

		[Fact]
		public void ZonesAreTriedInOrderOnTheGroundAndOutsideThemIsNoBonus()
		{
			var game = new GameBoot();
			GameStatus status = game.StartRun();
			TakeOff(status);
			Assert.True(Host.RunUntil(() => Object.FindObjectsOfType<LandingTarget>().Any(), 40));
			LandingTarget target = Object.FindObjectsOfType<LandingTarget>().Single();

			// A point 50 m above the perfect zone still counts as Perfect, so zones are judged on
			// the ground plane and Perfect is tried first.
			Assert.Equal(ELandingType.Perfect, target.GetLandingType(new Vector3(0, 50, -1)));
			Assert.Equal(ELandingType.Great, target.GetLandingType(new Vector3(0, 0, -8)));
			Assert.Equal(ELandingType.Good, target.GetLandingType(new Vector3(9, 0, -1)));
			// Outside every zone there is no type and no bonus.
			Assert.Equal(ELandingType.None, target.GetLandingType(new Vector3(0, 0, 20)));
			Assert.Equal(0f, target.GetLandingBonus(new Vector3(0, 0, 20)));
		}

		[Fact]
		public void TheResultsAddUpAreKeptAsTheBestRunAndReplayOrQuitFollow()
		{
			var game = new GameBoot();
			GameStatus first = game.StartRun();
			TakeOff(first);
			RunUntilResults(game);
			Host.Run(4);

			int total = first.Scoring.GetScore();
			// The total is exactly the sum of time, distance with collectibles, take-off and
			// landing.
			Assert.Equal(total, first.Scoring.GetScore("time") + first.Scoring.GetScore("distance", "collectible")
				+ first.Scoring.GetScore("takeoff") + first.Scoring.GetScore("landing"));
			Assert.Equal(first.Scoring.GetScore("distance", "collectible").ToString(), GameBoot.Text("DistanceValue"));
			Assert.Equal(first.Scoring.GetScore("time").ToString(), GameBoot.Text("TimeBonusValue"));
			// The pull in TakeOff, just after the minimum, earns 498 of the 500.
			Assert.Equal("498", GameBoot.Text("TakeOffBonusValue"));
			Assert.Equal("500", GameBoot.Text("LandingBonusValue"));
			Assert.Equal(total.ToString(), GameBoot.Text("TotalValue"));
			// The clock shows whole seconds of the remaining time, truncated before formatting.
			Assert.Equal(TimeSpan.FromSeconds((int)first.TimeManager.RemainingTime).ToString(@"mm\:ss"), GameBoot.Text("ClockValue"));
			Assert.Equal("New Record", GameBoot.Text("HighScoreTitle"));
			Assert.True(game.Logged($"[flurry] game_completed {{total_score={total}, take_off_score=498, landing_score=500"));
			// The finished run is stored as JSON under LocalScores.
			Assert.Contains($"\"score\":{total}", PlayerPrefs.GetString("LocalScores", ""));

			game.Click("ReplayButton");
			Assert.True(game.Logged("[flurry] replay {}"));
			IGameLoopModule loop = GameEngine.Module<IGameLoopModule>();
			// Waits for a new status object, so the finished run's status cannot satisfy the wait.
			Assert.True(Host.RunUntil(() => loop.ActiveInstance?.GameStatus != first && GameBoot.UI.IsViewRevealed(EScreen.TakeOffScreenView), 20), "the replay never starts");
			var second = (GameStatus)loop.ActiveInstance.GameStatus;
			Assert.Equal(0, second.Scoring.GetScore());
			// Replaying must not show the take-off screen a second time.
			Assert.False(game.Logged("[warning] Trying to show an already existing screen"));
			Assert.DoesNotContain(Object.FindObjectsOfType<AudioSource>(), s => s.isPlaying && s.clip.name == "music_menu");
			TakeOff(second);
			Host.Run(3);
			// The HUD reads the best run at the distance of its own update, earlier in the frame.
			Assert.InRange(int.Parse(GameBoot.Text("BestScoreValue")), second.Scoring.GetHighScoreRelative() - 10, second.Scoring.GetHighScoreRelative());
			// During the second run the relative best lies strictly between 0 and the first run's
			// total.
			Assert.InRange(second.Scoring.GetHighScoreRelative(), 1, total - 1);

			RunUntilResults(game);
			Host.Run(4);
			game.Click("QuitButton");
			Assert.True(game.Logged("[flurry] unboard {}"));
			// Quit returns to a fully revealed title with the flying HUD unloaded and the menu
			// music playing again.
			Assert.True(Host.RunUntil(() => GameBoot.UI.IsViewRevealed(EScreen.TitleScreenView) && !GameBoot.UI.IsTransitioning(), 20));
			Assert.False(GameBoot.UI.IsViewLoaded(EScreen.FlyingHudScreenView));
			Assert.Contains(Object.FindObjectsOfType<AudioSource>(), s => s.isPlaying && s.clip.name == "music_menu");
		}
	}

	/// <summary>
	/// The rules the stages rest on, over the session's own data.
	/// </summary>
	public class SessionRuleTests
	{
		/// <summary>
		/// Assets are read straight from the streaming assets under the build output.
		/// </summary>
		private static readonly string Data = Path.Combine(AppContext.BaseDirectory, "Assets", "StreamingAssets");

		/// <summary>
		/// xUnit builds a new instance for each test, so every test starts with a fresh host and
		/// data path.
		/// </summary>
		public SessionRuleTests() => Host.Reset(Directory.CreateTempSubdirectory().FullName);

		private static T Load<T>(string path) where T : Object => (T)AssetLoader.Load(Data, path, typeof(T));

		/// <summary>
		/// Runs a coroutine to its end within the call and descends into nested enumerators; any
		/// other yielded value is passed over without waiting.
		/// </summary>
		private static void Run(IEnumerator routine)
		{
			while (routine.MoveNext())
			{
				if (routine.Current is IEnumerator nested) Run(nested);
			}
		}

		[Fact]
		public void TriggersFireOnTheirStateDistancePercentTimeAndEvent()
		{
			var status = new GameStatus { Events = new GlobalEvent(), TimeManager = Load<TimeManager>("session/TimeManager") };
			status.TimeManager.Init(status);
			var atSetup = Load<BaseTrigger>("session/triggers/AtSetup");
			var milestone = Load<BaseTrigger>("session/triggers/Milestone");
			var approach = Load<BaseTrigger>("session/triggers/Approach");
			var timeUp = Load<BaseTrigger>("session/triggers/TimeUp");
			var takeOffBegin = Load<BaseTrigger>("session/triggers/OnTakeOffBegin");

			// In Setup only the setup trigger fires, even at a distance and percent that fire the
			// others while running.
			status.MapState = EMapState.Setup;
			status.MapDistance = 700;
			status.MapPercent = 0.95f;
			Assert.True(atSetup.CanExecute(status));
			Assert.False(milestone.CanExecute(status));
			Assert.False(approach.CanExecute(status));

			status.MapState = EMapState.Running;
			Assert.False(atSetup.CanExecute(status));
			Assert.True(milestone.CanExecute(status));
			Assert.True(approach.CanExecute(status));
			// At 700 m the milestone fires and at 600 m it does not.
			status.MapDistance = 600;
			Assert.False(milestone.CanExecute(status));

			Assert.False(timeUp.CanExecute(status));
			status.TimeManager.BeginTimer();
			Host.Run(8.1f);
			// The countdown starts at 8 s, so after 8.1 s the time-up trigger fires.
			Assert.True(timeUp.CanExecute(status));

			// After activation the trigger is not ready; once the takeoffbegin event has been
			// raised and the state is Complete, it is.
			Run(takeOffBegin.Activate(status));
			Assert.False(takeOffBegin.CanExecute(status));
			status.Events.Trigger(new EventId("takeoffbegin"));
			status.MapState = EMapState.Complete;
			Assert.True(takeOffBegin.CanExecute(status));
		}

		[Fact]
		public void TheCountdownRunsOnlyWhileOnGainsTimeAndOnceOutStaysOut()
		{
			var time = Load<TimeManager>("session/TimeManager");
			time.Init(null);
			Host.Run(1);
			// Init alone does not start the countdown, so a second later the full 8 s remain.
			Assert.Equal(8f, time.RemainingTime);
			time.BeginTimer();
			Host.Run(3);
			time.EndTimer();
			Host.Run(1);
			// Three seconds are counted, and the stopped timer does not count the next one: 8 - 3
			// = 5.
			Assert.Equal(5f, time.RemainingTime, 2);
			time.TimerCollected(2);
			Assert.Equal(7f, time.RemainingTime, 2);

			time.BeginTimer();
			Host.Run(10);
			Assert.True(time.TimeOut);
			time.TimerCollected(2);
			time.BeginTimer();
			Host.Run(1);
			// Once timed out, a collected bonus and a restart still leave the time at 0.
			Assert.Equal(0f, time.RemainingTime);
		}

		[Fact]
		public void ANewRunStartsWithoutTheLastRunsStreak()
		{
			var scoring = Load<ScoringSystem>("session/ScoringSystem");
			var status = new GameStatus { Events = new GlobalEvent() };
			Run(scoring.Init(status));
			scoring.AddToMultiplierCounter();
			Run(scoring.Init(status));
			// A second Init clears the streak built by AddToMultiplierCounter.
			Assert.Equal(0, scoring.SuccessiveTokenCollected);
		}

		[Fact]
		public void OnlyABetterRunReplacesTheKeptBestRun()
		{
			static int Register(int points, int distance)
			{
				// Each call uses a new store that reads what earlier calls persisted, and it
				// returns the rank the store reports.
				var store = new LocalScorePersistence();
				Run(store.Init());
				int position = 0;
				Run(store.RegisterScore(new GamePlayer("1", "1", 1), new[] { new Checkpoint { distance = distance, score = points } },
					new[] { new BonusScore { id = "distance", points = points } }, p => position = p));
				return position;
			}

			// 300 ranks 1 and 200 ranks 2. Another 300 at a different distance also ranks 1, yet
			// the kept best still has the first run's 100 m checkpoint, so an equal score does not
			// replace it.
			Assert.Equal(1, Register(300, 100));
			Assert.Equal(2, Register(200, 50));
			Assert.Equal(1, Register(300, 70));
			var kept = new LocalScorePersistence();
			Run(kept.Init());
			Assert.Equal(300, kept.HighScore);
			Assert.Equal(100, kept.HighScorePlayer.checkpoints[0].distance);

			Assert.Equal(1, Register(400, 10));
			// Reloads the kept store to see the 400 that replaced the best run.
			Run(kept.Init());
			Assert.Equal(400, kept.HighScore);
		}
	}
}
