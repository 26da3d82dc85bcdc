/*
 * Runs a single-player bowling game as a per-frame state machine. Update dispatches on the current
 * mode: menu-style modes run a one-time fade and camera move on MenuInit and then idle, while Play
 * mode steps GamePlay through aim, power, release, settle, effect and pin-sweep states. Screen
 * presses set a flag that GamePlay consumes, and fade, sweep and effect callbacks move the state
 * on when they finish. Pin counts go into frameScore, four ints per frame, and UpdateScoreBoard
 * rebuilds the shown frames and the running total from it after each ball. Tilting the headset
 * steps between modes through ChageGamePlayMode.
 */
using UnityEngine;
using UnityEngine.UI;

public class BowlingMain : MonoBehaviour {

	public GameObject HiScoreCanvas;
	public GameObject MainMenuCanvas;
	public GameObject NameInputCanvas;
	public GameObject PlayCanvas;
	public GameObject ScoreCanvas;
	public GameObject EyeRecenterMenuCanvas;

	public GameObject ScoreCanvasButton;

    public GameObject ShowPinsVFXCanvas;

    // Prefabs
    public GameObject Strike;
    public GameObject Spare;
    public GameObject PinNumber;
    public GameObject Turkey;

    public Canvas VFXCanvas;

    /// <summary>
    /// Mode values double as indexes into CamPosition and CamRotation, so MaxGameModes must stay
    /// last and a new mode needs its camera entry set in Start.
    /// </summary>
    public enum GameCurPlayMode
    {
        Menu,
        Play,
        End,
        LookAtScore,
        LookAtHiScore,
        NameInput,
        PlayShowPins,

        MaxGameModes
    }

	/// <summary>
	/// WaitFade, WaitPinSweep and ShowVFX do nothing in GamePlay; only a fade, sweep or effect
	/// callback moves the state out of them.
	/// </summary>
	public enum GameCurPlayState
	{
		InitGame,
		initNextBall,
		Ballready,
		AimBall,
		GetPower,
		ReleaseBall,
		BallMoving,
        initFrame,
        WaitPinSweep,
        ShowVFX,
        WaitFade
	}

	/// <summary>
	/// Each non-play mode runs its MenuInit step once and switches to MenuUpdate, which idles until
	/// a Start* method sets MenuInit again.
	/// </summary>
	public enum SubMenuState{
		MenuInit,
		MenuUpdate,
		MenuExit
	}
	GameCurPlayMode CurPlayMode;
	GameCurPlayState CurPlayState;
	SubMenuState CurMenuState;

	public Slider Position;
	public Slider Power;
	public GameObject Ball;
	public GameObject LaneLeft;
	public GameObject LaneRight;

	/// <summary>
	/// Set by ScreenPress and cleared by CheckForUserImput when it advances the play state, so one
	/// press advances one step.
	/// </summary>
	bool UserInput = false;
	/// <summary>
	/// 0 means the value is rising and 1 falling; these are not reset between throws, so each sweep
	/// resumes in the direction it last had.
	/// </summary>
	int PositionMode = 0;
	int PowerMode = 0;
	/// <summary>
	/// Normalized 0 to 1 lane position and power, mirrored into the sliders each Update and read by
	/// ReleaseBall.
	/// </summary>
	private float Ballposition = 0.5f;
	private float Ballpower = 0.5f;

	public GameObject[]Pins = new GameObject[10];

	int startFrame = 0;


    /// <summary>
    /// Holds four ints per frame for 15 frames: slot 0 is first-ball pins, slot 1 second-ball pins
    /// and slot 3 the frame's own score, not a running total. Frames 10 and 11 hold the tenth
    /// frame's bonus balls. Example: frame index 2's second ball is at 2*4+1 = 9.
    /// </summary>
    int[] frameScore = new int[60];

    Vector3[] CamPosition = new Vector3[(int)GameCurPlayMode.MaxGameModes];
    Vector3[] CamRotation = new Vector3[(int)GameCurPlayMode.MaxGameModes];

    public GameObject[] PlayerScore = new GameObject[4];
	private string[] FrameNames = new string[] {
		"Frame1",
		"Frame2",
		"Frame3",
		"Frame4",
		"Frame5",
		"Frame6",
		"Frame7",
		"Frame8",
		"Frame9",
		"Frame10"
	};

    /// <summary>
    /// Indexed as [player, frame]; columns 10 and 11 are aliases that InitScoreBoard points at the
    /// tenth frame's boxes, so bonus balls are shown there.
    /// </summary>
    public Text[,] Score = new Text[4,12];
    public Text[,] Ball1 = new Text[4,12];
    public Text[,] Ball2 = new Text[4,12];
    public Text[,] Ball3 = new Text[4,12];
    public Text[] TotalScore = new Text[4];
    public Text[] Names = new Text[4];

	/// <summary>
	/// frameNumber is the 0-based frame being bowled and runs past 9 into the bonus frames;
	/// frameball counts balls already thrown in it and is reset to 0 only in initFrame.
	/// </summary>
	int frameNumber = 0;
	int frameball = 0;


	float LaneWidth;
	float LaneWidthMult;

	public GameObject gameCamPos;

	/// <summary>
	/// Seconds since release; drives the camera switch after 1 s and the 9 s timeout in BallMoving.
	/// </summary>
	float BallReleaseTime = 0;

    public Text Debug;

    public delegate void MyFunc();

    /// <summary>
    /// Keeps the mid-roll fade from starting more than once per throw; cleared in the ReleaseBall
    /// state.
    /// </summary>
    bool ChangeCamera = false;

    /// <summary>
    /// Spawns one effect under VFXCanvas for the ball just scored and parks the play state in
    /// ShowVFX. frameball is the count after the throw, so 1 means a first ball. The effect's
    /// callback captures frameball and framePins as they are now: a first ball under 10 leads to
    /// initNextBall, anything else to initFrame.
    /// </summary>
    void ShowVFX(int frameNumber, int frameball)
    {
        // Before the second ball, slot 1 is still 0 from the reset, so after a first ball of 7
        // framePins is 7 and a PinNumber showing 7 is spawned.
        int framePins = frameScore[frameNumber*4] + frameScore[(frameNumber*4) + 1];
        GameObject vfx=null;
        if (frameball == 1 && framePins == 10)
        {
            // A Turkey needs the first balls of the two previous frames to be strikes too;
            // frameNumber > 1 keeps index frameNumber*4 - 8 at 0 or above. Example: at frame index
            // 3, slots 8 and 4 both 10 give a Turkey.
            if (frameNumber > 1)
            {
                int frameprev = frameScore[(frameNumber * 4) - 4];
                int frameprev2 = frameScore[(frameNumber * 4) - 8];
                if ( frameprev == 10 && frameprev2 == 10)
                {
                    vfx = Instantiate(Turkey);
                    vfx.transform.SetParent(VFXCanvas.transform, false);
                }
                else
                {
                    vfx = Instantiate(Strike);
                    vfx.transform.SetParent(VFXCanvas.transform, false);
                }
            }
            else
            {
                vfx = Instantiate(Strike);
                vfx.transform.SetParent(VFXCanvas.transform, false);
            }
        }
        else if (frameball == 2 && framePins == 10)
        {
            vfx = Instantiate(Spare);
            vfx.transform.SetParent(VFXCanvas.transform, false);
        }
        else if (frameball == 2)
        {
            // A second ball shows only its own pins from slot 1, not the frame sum.
            vfx = Instantiate(PinNumber);
            vfx.transform.SetParent(VFXCanvas.transform, false);
            vfx.transform.Find("Text").GetComponent<Text>().text = frameScore[(frameNumber * 4) + 1].ToString();
        }
        else if (frameball == 1)
        {
            vfx = Instantiate(PinNumber);
            vfx.transform.SetParent(VFXCanvas.transform, false);
            vfx.transform.Find("Text").GetComponent<Text>().text = framePins.ToString();
        }

        if (vfx != null)
        {
            vfx.transform.GetComponent<SelfDest>().VFX_SetCallback(() =>
            {
                if (frameball == 1 && framePins < 10)
                {
                    CurPlayState = GameCurPlayState.initNextBall;
                }
                else
                {
                    CurPlayState = GameCurPlayState.initFrame;
                }

            });
        }

        // GamePlay does nothing in this state, so play waits here until the effect's callback sets
        // the next state.
        CurPlayState = GameCurPlayState.ShowVFX;

    }

    /// <summary>
    /// Caches each player's Text boxes by child name: Frame1 to Frame10 with Score, Ball1 and
    /// Ball2, Ball3 for the tenth, plus Total and Name. It must run before resetScoreBoard or
    /// UpdateScoreBoard touch these arrays.
    /// </summary>
    void InitScoreBoard()
    {
        // Only the current player is in use, but every scoreboard in the array is initialized

        for (int i = 0; i < PlayerScore.Length; i++)
        { 
            for (int i2 = 0; i2 < 10; i2++)
            {

                GameObject g = PlayerScore[i].transform.Find(FrameNames[i2]).gameObject;

                if (g)
                {
                    Score[i,i2] = g.transform.Find("Score").transform.GetComponent<Text>();
                    Ball1[i, i2] = g.transform.Find("Ball1").transform.GetComponent<Text>();
                    Ball2[i, i2] = g.transform.Find("Ball2").transform.GetComponent<Text>();
                    if (i2 == 9)
                    {
                        Ball3[i, i2] = g.transform.Find("Ball3").transform.GetComponent<Text>();
                    }

                }

            }

            TotalScore[i] = PlayerScore[i].transform.Find("Total").transform.GetComponent<Text>();
            Names[i] = PlayerScore[i].transform.Find("Name").transform.GetComponent<Text>();


            // Bonus frame 10 shows its first ball in the tenth frame's Ball2 box and its second in
            // Ball3. Bonus frame 11 uses Ball3 for both, and both bonus frames share the tenth
            // frame's Score box.
            GameObject tenthFrame = PlayerScore[i].transform.Find(FrameNames[9]).gameObject;
            Ball1[i, 10] = tenthFrame.transform.Find("Ball2").transform.GetComponent<Text>();
            Ball2[i, 10] = tenthFrame.transform.Find("Ball3").transform.GetComponent<Text>();
            Ball1[i, 11] = tenthFrame.transform.Find("Ball3").transform.GetComponent<Text>();
            Ball2[i, 11] = tenthFrame.transform.Find("Ball3").transform.GetComponent<Text>();
            Score[i, 10] = tenthFrame.transform.Find("Score").transform.GetComponent<Text>();
            Score[i, 11] = tenthFrame.transform.Find("Score").transform.GetComponent<Text>();

        }

	}
	/// <summary>
	/// Clears the texts and every scoring slot, the tenth frame's bonus slots (40+) too.
	/// </summary>
	void resetScoreBoard()
	{
		// Reset scores to 0
        // Only the current player is in use, but every scoreboard in the array is reset
        //for each player
        for (int i = 0; i < PlayerScore.Length; i++)
        {
		    for (int i2 = 0; i2 < 10; i2++)
		    {
			    Score[i,i2].text = string.Empty;
			    Ball1[i,i2].text = string.Empty;
			    Ball2[i,i2].text = string.Empty;
			    if ( i2 == 9)
                {
				    Ball3[i,i2].text = string.Empty;
			    }

		    }

            TotalScore[i].text = "0";
        }
        //then reset scoring array
		for (int a = 0; a < frameScore.Length / 4; a++) {
			frameScore [(a * 4)] = 0;
			frameScore [(a * 4) + 1] = 0;
			frameScore [(a * 4) + 2] = 0;
			frameScore [(a * 4) + 3] = 0;
		}
        //now update current player
        Names[0].text = BowlingGlobals.CurPlayer.name;
	}
	/// <summary>
	/// Strike bonus for a frame is the next two balls. If the next frame opens with a strike, its
	/// second ball lies in the frame after, so that frame's first ball is used. Example: strikes at
	/// indexes 3 and 4 and a 7 at index 5 give 10 + 7 = 17, so frame 3 scores 27. For frame 9 it
	/// reads up to index 44.
	/// </summary>
	int getNextTwoballsScore(int frame)
	{
		int retVal = 0;
		if (frameScore [((1 + frame) * 4)] == 10)
        {
			retVal += 10;
			retVal += frameScore [((2 + frame) * 4) ];
		}
        else
        {
			retVal += frameScore [((1 + frame) * 4)];
            retVal += frameScore[((1 + frame) * 4)+1];
		}
		return retVal;
	}
	/// <summary>
	/// Spare bonus is the next frame's first ball: 10 when it is a strike, 0 until it is thrown.
	/// </summary>
	int getNextballScore(int frame)
	{
		int retVal = 0;
		if (frameScore [((1 + frame) * 4)] == 10) {
			retVal += 10;

		} else {
			retVal += frameScore [((1 + frame) * 4)];

		}
		return retVal;
	}
	/// <summary>
	/// Recomputes every frame from index 0 through frameNumber on each call, rewriting the boxes
	/// and slot 3, so strike and spare bonuses that read ahead grow as later balls land. The sum of
	/// slot 3 becomes the shown total and the player's score.
	/// </summary>
	void UpdateScoreBoard()
	{
		// frameNumber may already point past the frame just finished, so the +1 keeps it included;
		// the cap of 12 ends the loop at bonus frame 11.
		int newFrameNumber = frameNumber + 1;
        if (newFrameNumber > 12)
            newFrameNumber = 12;
		int total=0;
        //for each player (fixed to 1 for now)
		for (int p = 0; p < 1;p++){
		    if (frameball > 0) {
			    for (int i = 0; i < (newFrameNumber); i++) {
					
				    // Frames 0 to 8 show a strike in the Ball2 box and clear Ball1, and frame 9
				    // uses Ball1. Bonus frames only mark x and never write slot 3. Example:
				    // strikes in frames 9 and 10 plus 8 in frame 11 give frame 9 a score of 28.
				    if ((frameScore [(i * 4)]) == 10) {

					    int strikeScore = 10;
					    if (i < 9) {
						    strikeScore += getNextTwoballsScore (i);
						    Ball2 [p,i].text = "x";
						    Score [p,i].text = strikeScore.ToString ();
						    Ball1 [p,i].text = string.Empty;
						    frameScore [(i * 4) + 3] = strikeScore;
					    } else if (i == 9) {
						    strikeScore += getNextTwoballsScore (i);
						    Ball1 [p,i].text = "x";
						    Score [p,i].text = strikeScore.ToString ();
						    frameScore [(i * 4) + 3] = strikeScore;
					    } else {
						    Ball1 [p,i].text = "x";
					    }

				    } else if (frameScore [(i * 4)] < 10 && i <= 9) {
					    if (frameScore [(i * 4)] == 0) {
						    Ball1 [p,i].text = "-";
					    } else {
						    Ball1 [p,i].text = frameScore [(i * 4)].ToString ();
					    }
					    if (frameScore [(i * 4) + 1] == 0) {
						    Ball2 [p,i].text = "-";
						    Score [p,i].text = (frameScore [(i * 4) + 1] + frameScore [(i * 4)]).ToString ();
						    frameScore [(i * 4) + 3] = (frameScore [(i * 4) + 1] + frameScore [(i * 4)]);
					    } else if (frameScore [(i * 4) + 1] + frameScore [(i * 4)] == 10) {
						    Ball2 [p,i].text = "/";
						    int spareScore = getNextballScore (i) + 10;
						    Score [p,i].text = spareScore.ToString ();
						    frameScore [(i * 4) + 3] = spareScore;

					    } else if (frameScore [(i * 4) + 1] + frameScore [(i * 4)] < 10) {

						    Ball2 [p,i].text = frameScore [(i * 4) + 1].ToString ();
						    Score [p,i].text = (frameScore [(i * 4) + 1] + frameScore [(i * 4)]).ToString ();
						    frameScore [(i * 4) + 3] = (frameScore [(i * 4) + 1] + frameScore [(i * 4)]);
					    }
				    } else if (frameScore [(i * 4)] < 10 && i > 9) {
					    if (frameScore [(i * 4)] == 0) {
						    Ball2 [p,i].text = "-";
					    } else {
						    Ball2 [p,i].text = frameScore [(i * 4)].ToString ();
					    }
				    }
				    // Slot 3 holds a per-frame score, so the running total is its sum over the
				    // frames so far.
				    total += frameScore [(i * 4) + 3];
			    }

				TotalScore [p].text = total.ToString ();

                //update CurPlayerScore
                BowlingGlobals.CurPlayer.score = total;
		    }
		}
	}

    

	/// <summary>
	/// Registers this component in BowlingGlobals before any Start runs. The pin audio flag starts
	/// set, and ReleaseBall clears it on each throw.
	/// </summary>
	void Awake()
    {

        BowlingGlobals.BowlingMainScript = this.gameObject.GetComponent<BowlingMain>();
        BowlingGlobals.PinAudioPlayed = true;
		
	}
	void Start () {


      
		// The width is the sum of the two edge magnitudes, which equals their distance only when
		// the edges sit on opposite sides of x = 0.
		LaneWidth = Mathf.Abs(LaneLeft.transform.position.x) + Mathf.Abs (LaneRight.transform.position.x);
		// ReleaseBall multiplies this by 10 again, so a 0 to 1 position spans the full width.
		LaneWidthMult = LaneWidth/10;

		//Set Camera Spot
        // Main Menu 
        CamPosition[0] = new Vector3(10f, 2f, 18.5f);
		CamRotation [0] = new Vector3 (0, 90, 0);
		//BowlingPlay
		CamPosition [1] = new Vector3(0f, .6f, 12.5f);
		CamRotation [1] = new Vector3 (0, 180, 0);
		//End
		CamPosition [2] = new Vector3(0f, .6f, 12.5f);
		CamRotation [2] = new Vector3 (0, 180, 0);
        //Score Display
		CamPosition[3] = new Vector3(-1.08f, 3.76f, 10.2f);
		CamRotation[3] = new Vector3 (-9.3f, 180, 0);

		//Hi Score
		CamPosition [4] = new Vector3 (6.5f, 2.25f, 23f);
		CamRotation [4] = new Vector3 (0f, 0 , 0f);
		//Name
		CamPosition [5] = new Vector3 (8.58f, 1.74f, 16.5f);
		CamRotation [5] = new Vector3 (0f, 180 , 0f);

        //BowlingShowPins
        CamPosition[6] = new Vector3(0, 0.6f, -6.5f);
        CamRotation[6] = new Vector3(0, 180, 0);
		// Entering the menu here makes the first Update run MenuLoop's init, which fades and
		// places the camera.
		StartGameMenu ();
		if (BowlingGlobals.FadeScript != null) {
			BowlingGlobals.FadeScript.StartFade (true, 1f, () => {
			});
		}
    }

    /// <summary>
    /// Puts GamePlay at InitGame, which caches and clears the scoreboard and racks the pins on the
    /// next Update.
    /// </summary>
    public void StartGamePlay()
    {
        CurPlayState = GameCurPlayState.InitGame;
        CurPlayMode = GameCurPlayMode.Play;


    }

    /// <summary>
    /// Each Start* method sets a mode plus MenuInit, so the matching loop replays its fade and
    /// camera move on the next Update.
    /// </summary>
    public void StartGameMenu()
    {
        CurPlayMode = GameCurPlayMode.Menu;
        CurMenuState = SubMenuState.MenuInit;
    }
    public void StartGameName()
    {
        CurPlayMode = GameCurPlayMode.NameInput;
        CurMenuState = SubMenuState.MenuInit;
    }
    public void StartGameLeaders()
    {
        CurPlayMode = GameCurPlayMode.LookAtHiScore;
        CurMenuState = SubMenuState.MenuInit;
    }
    public void StartGameScores()
    {
        CurPlayMode = GameCurPlayMode.LookAtScore;
        CurMenuState = SubMenuState.MenuInit;
    }
	void CheckForUserImput(GameCurPlayState nextStat)
	{

		if (UserInput == true) {
			CurPlayState = nextStat;
			UserInput = false;
		}

	}

	/// <summary>
	/// Hides the main, name, hi-score and play canvases and the score button, then shows those for
	/// gpm. PlayShowPins shows none of them, so the play canvas stays hidden during the pin view.
	/// </summary>
	void SetActiveCanvas(GameCurPlayMode gpm)
	{
		MainMenuCanvas.SetActive (false);
		NameInputCanvas.SetActive (false);
		HiScoreCanvas.SetActive (false);
		PlayCanvas.SetActive (false);
		ScoreCanvasButton.SetActive (false);
		switch (gpm) {
		case GameCurPlayMode.LookAtHiScore:
			HiScoreCanvas.SetActive (true);
			break;
		case GameCurPlayMode.LookAtScore:
			ScoreCanvas.SetActive (true);
			ScoreCanvasButton.SetActive (true);
			break;
		case GameCurPlayMode.Menu:
			MainMenuCanvas.SetActive (true);
			break;
		case GameCurPlayMode.NameInput:
			NameInputCanvas.SetActive (true);
			break;
		case GameCurPlayMode.Play:
			PlayCanvas.SetActive (true);
			break;
		case GameCurPlayMode.PlayShowPins:
			break;
		}

	}

	void GamePlay()
	{
		switch (CurPlayState) {
        case GameCurPlayState.WaitFade:

            break;
     case GameCurPlayState.InitGame:

			// InitScoreBoard must come first because the reset writes through the Text references
			// it caches.
			InitScoreBoard ();
			resetScoreBoard ();
			ResetPinsAll ();
			Ball.SetActive (false);
			frameNumber = startFrame;
			frameball = 0;

            CurPlayState = GameCurPlayState.initFrame;
		
			break;
            
            
            
		// The rest of the case still runs on the frame of the press, so the position moves one
		// more step before GetPower takes over.
		case GameCurPlayState.AimBall:
			CheckForUserImput (GameCurPlayState.GetPower);
			// Bounces between 0 and 1 in steps of 0.02 per Update call, so the sweep speed follows
			// the frame rate; from 0.5 it reaches 1 after 25 calls.
			if (PositionMode == 0) {
				Ballposition += 0.02f;
				if (Ballposition >= 1) {
					PositionMode = 1;
					Ballposition = 1;
				}
			} else {
				Ballposition -= 0.02f;
				if (Ballposition <= 0) {
					PositionMode = 0;
					Ballposition = 0;
				}
			}
			break;
		case GameCurPlayState.Ballready:
			// Holds both values at 0.5 every frame until the press, so each aim starts centred.
			CheckForUserImput (GameCurPlayState.AimBall);
			Ballposition = 0.5f;
			Ballpower = 0.5f;
			break;
		case GameCurPlayState.GetPower:
			CheckForUserImput (GameCurPlayState.ReleaseBall);
			if (PowerMode == 0) {
				Ballpower += 0.02f;
				if (Ballpower >= 1) {
					Ballpower = 1;
					PowerMode = 1;
				}
			} else {
				Ballpower -= 0.02f;
				if (Ballpower <= 0) {
					Ballpower = 0;
					PowerMode = 0;
				}
			}
			break;
        case GameCurPlayState.WaitPinSweep:
            
            break;
		case GameCurPlayState.initNextBall:
            // Sweeps the pins without calling ResetPinsAll, then fades out and either readies the
            // next ball or goes to the score view. Example: a tenth-frame strike followed by a 6
            // on bonus frame 10 leaves frameNumber at 10 and slot 36 at 10, so the second bonus
            // ball is bowled.
            BowlingGlobals.PinSweepScript.StartSweep(() =>
            {
                CurPlayState = GameCurPlayState.WaitFade;
                BowlingGlobals.FadeScript.StartFade(false, 1f, () =>
                {
                    //so if it is not the end of the game  OR
                    //if it is the last frame but it was a strike on ball 1
                    // OR if it is the last frame and it is the last ball of a spare THEN
                    if (frameNumber < 10 || (frameNumber == 10 && frameScore[(9 * 4)] == 10) || (frameNumber == 10 && frameScore[(9 * 4)] + frameScore[(9 * 4) + 1] == 10 && frameball == 0))
                    {
                        SetCamera(GameCurPlayMode.Play);
                        CurPlayState = GameCurPlayState.Ballready;
                    }
                    else
                    {
                        StartGameScores();
                    }
                    BowlingGlobals.FadeScript.StartFade(true, 1f, () =>
                    {
                    });
                });
            });
            CurPlayState = GameCurPlayState.WaitPinSweep;
			break;
		// Example: a tenth-frame strike moves frameNumber to 10 with slots 36 + 37 = 10 + 0, so a
		// fresh rack is set. A strike there makes frameNumber 11 with slots 40 and 36 both 10, so
		// another rack follows. At frameNumber 12 the score view is shown.
		case GameCurPlayState.initFrame:
                CurPlayState = GameCurPlayState.WaitFade;
                BowlingGlobals.FadeScript.StartFade(false, 1f, () =>
                {
                    //so if it is not the end of the game  OR
                    //if it is the last frame and its first two balls made 10
                    // OR it is really late in the game and they got 2 strikes in a row THEN
                    if (frameNumber < 10 || (frameNumber == 10 && (frameScore[(9 * 4)] + frameScore[(9 * 4) + 1] == 10)) || (frameNumber == 11 && frameScore[(10 * 4)] == 10 && frameScore[(9 * 4)] == 10))
                    {
                        // frameball is reset only here, so a new frame's first ball writes slot 0.
                        frameball = 0;
                        ResetPinsAll();
                        CurPlayState = GameCurPlayState.Ballready;
                        SetCamera(GameCurPlayMode.Play);
                    }
                    else
                    {
                        StartGameScores();
                    }
                    BowlingGlobals.FadeScript.StartFade(true, 1f, () =>
                    {
                    });
                });
			break;
		case GameCurPlayState.ReleaseBall:
			// ReleaseBall sets BallMoving itself.
			ReleaseBall ();
			ChangeCamera = false;

			break;
		case GameCurPlayState.BallMoving:
			BallReleaseTime += Time.deltaTime;
            if (BallReleaseTime > 1f && !ChangeCamera)
            {
                ChangeCamera = true;
                // partway down the lane fade out the screen and then switch cameras
                BowlingGlobals.FadeScript.StartFade(false, .5f, () =>
                {
                    SetCamera(GameCurPlayMode.PlayShowPins);
                    BowlingGlobals.FadeScript.StartFade(true, .5f, () =>
                    {
                    });
                });

            }
            // The ball is done once it has dropped below y = -2 and no pin is still moving, or
            // after 9 seconds regardless.
            if ((Ball.transform.localPosition.y < -2f && !CheckForPinMovement()) || BallReleaseTime > 9)
            {
                int pinCount = GetPinCount();
                // The pin count is the number this ball knocked down, because BowlingPin.PinDown
                // reports each pin once until it is reset. So the second ball's slot holds only its
                // own pins and ShowVFX adds the two.
                frameScore[(frameNumber * 4) + frameball] = pinCount;

                this.Ball.SetActive(false);
                // Parks the hidden ball off the lane until the next release repositions it.
                Vector3 ballPosition = new Vector3(-7.5f, 0, -7);
                this.Ball.transform.localPosition = ballPosition;
                frameball += 1;
                // A second ball or a full rack ends the frame. frameNumber advances only after
                // ShowVFX has read the old value.
                if (frameball == 2 || pinCount == 10)
                {
                    ShowVFX(frameNumber, frameball);

                    frameNumber += 1;


                }
                else
                {
                    ShowVFX(frameNumber, frameball);
                }
                UpdateScoreBoard();
            }

            break;
            case GameCurPlayState.ShowVFX:
                break;
		}

	}

	/// <summary>
	/// Moves the camera rig to the mode's table entry, shows that mode's canvases and puts the
	/// recenter canvas half a unit below the camera position.
	/// </summary>
	void SetCamera (GameCurPlayMode gm)
	{
		gameCamPos.transform.localPosition = CamPosition [(int)gm];
		gameCamPos.transform.eulerAngles = CamRotation [(int)gm];
		SetActiveCanvas (gm);
		Vector3 camE = CamPosition [(int)gm];

		camE.y -= 0.5f;

		EyeRecenterMenuCanvas.transform.localPosition = camE;
	}

	/// <summary>
	/// The state changes before the fade starts, so the fade out, camera move and fade in are
	/// requested only once per entry.
	/// </summary>
	void MenuLoop()
	{
		switch (CurMenuState) {
		case SubMenuState.MenuInit:
			CurMenuState = SubMenuState.MenuUpdate;
            BowlingGlobals.FadeScript.StartFade(false, 1f, () =>
            {
                SetCamera(GameCurPlayMode.Menu);
				BowlingGlobals.FadeScript.StartFade (true, 1f, () => {
				});
			});

			break;
		case SubMenuState.MenuUpdate:
			break;
		case SubMenuState.MenuExit:
			break;

		}
	}

	/// <summary>
	/// Follows MenuLoop's pattern and also refreshes the shown name when the name script is
	/// registered.
	/// </summary>
	void NameLoop()
	{
		switch (CurMenuState) {
		case SubMenuState.MenuInit:
                BowlingGlobals.FadeScript.StartFade(false, 1f, () =>
                {
                    SetCamera(GameCurPlayMode.NameInput);
					BowlingGlobals.FadeScript.StartFade (true, 1f, () => {
					});
				});
				if (BowlingGlobals.InputNameScript != null) {
					BowlingGlobals.InputNameScript.DisplayName ();
				}
			CurMenuState = SubMenuState.MenuUpdate;
			break;
		case SubMenuState.MenuUpdate:
			break;
		case SubMenuState.MenuExit:
			break;
		}
	}

	/// <summary>
	/// Follows MenuLoop's pattern and also refreshes the leaderboard when its script is registered.
	/// </summary>
	void HIScoresLoop()
	{
		switch (CurMenuState) {
		case SubMenuState.MenuInit:
			BowlingGlobals.FadeScript.StartFade (false, 1f, () => {
				SetCamera (GameCurPlayMode.LookAtHiScore);
				BowlingGlobals.FadeScript.StartFade (true, 1f, () => {
				});
			});
			
			if (BowlingGlobals.LeaderboardScript != null) {
				BowlingGlobals.LeaderboardScript.UpdateLeaders ();
			}
			CurMenuState = SubMenuState.MenuUpdate;
			break;
		case SubMenuState.MenuUpdate:
			break;
		case SubMenuState.MenuExit:
			break;
		}
	}
	/// <summary>
	/// Reached from play when the last ball's fade ends, so a finished game is stored here once
	/// with the flag true.
	/// </summary>
	void ScoresLoop()
	{
		switch (CurMenuState) {
		case SubMenuState.MenuInit:
			BowlingGlobals.FadeScript.StartFade (false, 1f, () => {
				SetCamera (GameCurPlayMode.LookAtScore);
				BowlingGlobals.FadeScript.StartFade (true, 1f, () => {
				});
			});
			
			// Saving happens on entry to the score view.
			SaveData.Instance.AddUserToPlayerList (BowlingGlobals.CurPlayer,true);
			CurMenuState = SubMenuState.MenuUpdate;
			break;
		case SubMenuState.MenuUpdate:
			break;
		case SubMenuState.MenuExit:
			break;
		}
	}

	/// <summary>
	/// Update calls this on each tilt. Score views return to the menu, name input stores the player
	/// with false and then returns, the menu starts a game, and leaving play stores the player with
	/// true first. End and PlayShowPins are left unchanged.
	/// </summary>
	public void ChageGamePlayMode()
	{
		switch (CurPlayMode) {
		case GameCurPlayMode.LookAtHiScore:
			StartGameMenu ();
			break;
		case GameCurPlayMode.LookAtScore:
			StartGameMenu ();
			break;
		case GameCurPlayMode.NameInput:
			SaveData.Instance.AddUserToPlayerList (BowlingGlobals.CurPlayer, false);
			StartGameMenu ();
			break;
		case GameCurPlayMode.Menu:
			StartGamePlay ();
			break;
		case GameCurPlayMode.Play:
			SaveData.Instance.AddUserToPlayerList (BowlingGlobals.CurPlayer, true);
			StartGameMenu ();
			break;

		}

	}

	// Update is called once per frame
	void Update () {

		// The sliders mirror aim and power in every mode. The trigger is read only in Play, while
		// a tilt is checked in every mode.
		Position.normalizedValue = Ballposition;
		Power.normalizedValue = Ballpower;
		switch (CurPlayMode) {

		case GameCurPlayMode.End:
			break;
		case GameCurPlayMode.LookAtHiScore:
			HIScoresLoop ();
			break;
		case GameCurPlayMode.LookAtScore:
			ScoresLoop();
			break;
		case GameCurPlayMode.NameInput:
			NameLoop ();
			break;
		case GameCurPlayMode.Menu:
			MenuLoop ();
			break;
		case GameCurPlayMode.Play:
                //screen press stuff   
                if (Cardboard.SDK.Triggered)
                {
                    ScreenPress();
                }
                GamePlay();
			break;

		}
		if (Cardboard.SDK.Tilted) 
		{
			ChageGamePlayMode ();
		}
	}
	/// <summary>
	/// Only sets the flag. A press made while the ball rolls is kept and starts aiming as soon as
	/// the next ball is ready.
	/// </summary>
	public void ScreenPress()
	{
		UserInput = true;
	}
	/// <summary>
	/// Example: edges at x = 0.5 and -0.5 give a width of 1, so Ballposition 0.5 puts the ball at
	/// 0.5 - 0.5 = 0.
	/// </summary>
	public void ReleaseBall()
	{

        Ball.SetActive(true);
		//Set position and power of ball
		float pos = (LaneWidthMult * Ballposition * 10);
		Vector3 ballPosition = Ball.transform.localPosition;
		ballPosition.x = LaneLeft.transform.localPosition.x-pos;
		ballPosition.y = -1.44f;
		Ball.transform.localPosition = ballPosition;

		// Maps power 0 to 1 onto a multiplier of 0.64 to 1.44, so the z force runs from -304 to
		// -684; power 0.5 gives 1.04 and -494.
		float usepow = Ballpower;
		usepow += 0.8f;
		usepow *= 0.8f;
		Vector3 force = new Vector3 (0, 0, -475 * (usepow));
		Vector3 noMotion = new Vector3 (0, 0, 0);

        // AddForce is applied at the next physics step, so zeroing the velocity and spin
        // afterwards removes only motion left over from the previous throw.
        Ball.transform.GetComponent<Rigidbody>().AddForce(force);
        Ball.transform.GetComponent<Rigidbody>().angularVelocity = noMotion;
        Ball.transform.GetComponent<Rigidbody>().velocity = noMotion;
        Ball.transform.GetComponent<Rigidbody>().AddTorque(noMotion);

		CurPlayState = GameCurPlayState.BallMoving;
		BallReleaseTime = 0;
        BowlingGlobals.PinAudioPlayed = false;
	}


	public void ResetPinsAll()
	{
		
        for (int i = 0; i < Pins.Length; i++)
        {
			BowlingPin pin = Pins [i].transform.GetComponent<BowlingPin> ();
            pin.ResetPin();
		}
	}
    public int GetPinCount()
    {
        int pinsCount = 0;

        for (int i = 0; i < Pins.Length; i++)
        {
            BowlingPin pin = Pins[i].transform.GetComponent<BowlingPin>();
            if (pin.PinDown() == true)
            {
                pinsCount += 1;
            }
        }
        return pinsCount;
    }
    /// <summary>
    /// Returns true as soon as any pin reports movement, so BallMoving waits until every pin is
    /// still.
    /// </summary>
    public bool CheckForPinMovement()
    {
        for (int i = 0; i < Pins.Length; i++)
        {
            BowlingPin pin = Pins[i].transform.GetComponent<BowlingPin>();
            if (pin.CheckForPinMovement() == true)
            {
                return true;
            }
        }
        return false;
    }


    MyFunc callback;
    /// <summary>
    /// Runs cb at once when it is non-null, so the continuation happens inside this call.
    /// </summary>
    public void StartFade(bool In, float TimeForFade, MyFunc cb)
    {
        callback = cb;
        if (callback != null)
        {
            callback();
        }
    }
	


}
