/*
 * Runs a turn-based basket-shooting match of six rounds, eight shots each, alternating player 1
 * with a second player or a computer opponent. PStart resets the match and places the first ball.
 * Update reads a drag, stretches and aims the guide, and on release pushes the ball; the computer
 * instead walks its aim toward a target chosen in ResetBall. OnTrigger receives whether a shot
 * scored and updates streak scores and digit sprites. ResetBall passes the turn, NextLevel
 * advances rounds, and PEnd shows totals and saves stats, while interstitial ads load in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class Player1 : MonoBehaviour {

    /// <summary>
    /// In two-player mode (2), human input drives both turns; 1 means play against the computer.
    /// </summary>
    public static int nplayer;

    /// <summary>
    /// level and lv hold the same round number, and lv indexes courts and score renderers. mali and
    /// mali2 pick which of the six balls player 1 and the other side use.
    /// </summary>
    public static int level = 1,lv=1,mali=0,mali2=0;

    public static string p1name = "Benoit", p2name = "Thomas";

    /// <summary>
    /// Consecutive ad load failures; retries stop after five.
    /// </summary>
    private int interFault = 0;

    /// <summary>
    /// isP2 says whose turn it is, and isRP2 decides per round who throws first in one-player
    /// games.
    /// </summary>
    public bool isP2=false,isRP2=false;
    public float p2mult;
    Touch touch,touch1;
    /// <summary>
    /// Per-shot input state: touched means a drag has been anchored, touching that contact is held
    /// this frame, and thrown that force was applied. ResetBall clears all three.
    /// </summary>
    bool touching=false,touched=false,thrown=false;
    Vector3 t = new Vector3(), t1 = new Vector3();
    /// <summary>
    /// bxx and bxy locate the point the ball, camera and guide face; the ball sits on a circle
    /// around (bxx, 0) in the x-z plane.
    /// </summary>
    float yFloor = 1.56f,ft=0,smooth=0.5f,bxx=4.35f,bxy=1.55f;
    public Camera cam;
    public GameObject[] courts,balls,guides;
    public GameObject ball,ballp2;
    public Rigidbody body;
    public Transform guide;
    Vector3 scale,euler;
    float dx, dy;
    public float by, cy, gy;
    /// <summary>
    /// Consecutive frames the thrown ball has been low or not rising; more than 75 ends the shot.
    /// </summary>
    int nstay;
    bool follow=false;
    public Transform[] circles;
    public float cdz,cdx, cdy;
    /// <summary>
    /// Frames left of the circle shake that OnTrigger starts.
    /// </summary>
    int ncd=0;
    public Vector3[] cpos;
    public int[] scplus;
    /// <summary>
    /// Offset into scores that selects the current round's digit sprite set.
    /// </summary>
    public int scp;
    /// <summary>
    /// Frames left during which OnTrigger starts no new shake after a basket.
    /// </summary>
    int nsct=0;
    /// <summary>
    /// Per-round scores for rounds 1 to 6, saved by NextLevel and summed by PEnd.
    /// </summary>
    int[] scs1 = new int[6], scs2 = new int[6];
    /// <summary>
    /// lastScored marks that the current shot already scored; nScored counts that player's
    /// consecutive scoring shots.
    /// </summary>
    bool lastScoredP1 = false;
    int nScoredP1=0;
    bool lastScoredP2 = false;
    int nScoredP2=0;
    public GameObject[] winMessage, winScore;
    public SpriteRenderer[] sc1Renderer,sc2Renderer;
    public Sprite[] scores;
    public static int sc1=0;
    public static int sc2=0;
    /// <summary>
    /// Shots taken this round, 0 to 7; reaching 8 in ResetBall moves to the next round.
    /// </summary>
    int nshoot;
    float drx;
    /// <summary>
    /// Aim target for the computer side, set in ResetBall.
    /// </summary>
    float p2dy,p2dx;
    bool shootp2 = false;
    /// <summary>
    /// Frames to wait after the computer locks its aim before it throws.
    /// </summary>
    int dshootp2=0;
    public GameObject p1Text,p2Text;
    /// <summary>
    /// Distance and angle of the shooting spot from the target, chosen once per round.
    /// </summary>
    float dbx=0,angle=0;
    public static int iball;
    public GameObject roundGO;
    public Text round;
    public float rtime=0;
    public static bool inPlay;
    public GameObject canvas,canvasEnd;
    public Text twinner,tscname1,tscname2;
    public Text[] tsc1,tsc2;
    /// <summary>
    /// Time PEnd ran; zero when no end screen is pending.
    /// </summary>
    private float endtime = 0;
    public AudioClip[] ballSound;
    public AudioClip clap, circleSound;
    AudioSource audioSource;
    private string interid;
    InterstitialAd interstitial;
    private void Awake(){
        interid = "ca-app-pub-0000000000000000/0000000000";
        loadInter();

    }
    /// <summary>
    /// Ends the match by filling in per-round and total scores, picking the winner text, updating
    /// stored stats and starting the 5.5 s timer that Update waits on.
    /// </summary>
    public void PEnd(){
        canvas.SetActive(false);
        canvasEnd.SetActive(true);
        inPlay = false;
        int tsc1Total = 0, tsc2Total = 0;
        for (int i = 0;i < 6;i++){
            tsc1[i].text = "" + scs1[i];
            tsc1Total += scs1[i];
            tsc2[i].text = "" + scs2[i];
            tsc2Total += scs2[i];
        }
        // Index 6 of each text array holds the total, so both arrays need seven entries.
        tsc1[6].text = "" + tsc1Total;
        tsc2[6].text = "" + tsc2Total;
        PlayerPrefs.SetInt("nplayed",PlayerPrefs.GetInt("nplayed",0)+1);
        if (nplayer == 2) {
            audioSource.volume = .7f;
            audioSource.PlayOneShot(clap);
            if (tsc1Total > tsc2Total) {
                twinner.text = "Player 1 Wins !!";
                // nwon counts only player 1 wins, in both modes.
                PlayerPrefs.SetInt("nwon", PlayerPrefs.GetInt("nwon", 0) + 1);
            } else if (tsc2Total > tsc1Total) {
                twinner.text = "Player 2 Wins !!";
            } else twinner.text = "It's a Draw !!";

        } else {
            if (tsc1Total > tsc2Total) {
                audioSource.volume = .7f;
                audioSource.PlayOneShot(clap);
                twinner.text = "You Win, Congratulations !!";
                PlayerPrefs.SetInt("nwon",PlayerPrefs.GetInt("nwon",0)+1);

            } else if (tsc2Total > tsc1Total) {
                twinner.text = p2name + " Wins, Try Again !";

            } else twinner.text = "It's a Draw !!";
        }
        // score accumulates player 1's totals across matches, while p2score keeps only the last
        // opponent total.
        PlayerPrefs.SetInt("score",PlayerPrefs.GetInt("score",0)+tsc1Total);
        PlayerPrefs.SetInt("p2score",tsc2Total);
        endtime = Time.time;

    }
    /// <summary>
    /// Resets all match state, shows round 1 and places the first ball; inPlay is set last, so
    /// Update stays idle until setup is done.
    /// </summary>
    public void PStart(){
        // An ad is shown only when the stored key bb.fv is 0 and one has loaded.
        if(PlayerPrefs.GetInt("bb.fv",0)==0 && interstitial != null && interstitial.IsLoaded()){
            interstitial.Show();
        }
        scp = 0;
        // In one-player games the opponent has a half chance of getting a random ball index 0 to
        // 5 (else 0); two-player games keep player 2's pick. mali2 also scales p2mult in ResetBall.
        if (nplayer == 1 && Random.Range(0,2) == 0)
            mali2 = Random.Range(0,6);
        else if (nplayer == 1) mali2 = 0;
        audioSource = GameObject.Find("Player1").GetComponent<AudioSource>();
        for (int i = 0;i < 6;i++) {
            scs1[i] = 0;
            scs2[i] = 0;
        }
        if (nplayer == 2) {
            p1Text.GetComponent<Text>().text = "Player 1 Throws";
            p2Text.GetComponent<Text>().text = "Player 2 Throws";
        } else {
            p1Text.GetComponent<Text>().text = "You Throw";
            p2Text.GetComponent<Text>().text = p2name + " Throws";
        }
        canvas.SetActive(true);
        canvasEnd.SetActive(false);
        lastScoredP1 = false;
        nScoredP1 = 0;
        lastScoredP2 = false;
        nScoredP2 = 0;
        nshoot = -1;
        sc1 = 0;
        sc2 = 0;
        // Rest positions of the circles, restored when a shake ends.
        cpos[0] = circles[0].position;
        cpos[1] = circles[1].position;
        cpos[2] = circles[2].position;
        // The first guide is always used, and its starting scale is the base that drag stretching
        // multiplies.
        guide = guides[0].transform;
        scale = guide.localScale;
        level = 1;
        lv = 1;
        for (int i = 0;i < 6;i++) {
            courts[i].SetActive(false);
        }
        courts[lv - 1].SetActive(true);
        sc1 = 0;

        // Both scores are 0 here, so round 1's three renderers show zeros; each set of three is
        // units, tens and hundreds.
        int sch = (int)Mathf.Floor(sc1 / 100);
        int scd = (int)Mathf.Floor((sc1 - sch * 100) / 10);
        int scu = (int)Mathf.Floor(sc1 - sch * 100 - scd * 10);
        sc1Renderer[lv * 3 - 3].sprite = scores[scu];
        sc1Renderer[1 + (lv * 3 - 3)].sprite = scores[scd];
        sc1Renderer[2 + (lv * 3 - 3)].sprite = scores[sch];
        sc2 = 0;
        sch = (int)Mathf.Floor(sc2 / 100);
        scd = (int)Mathf.Floor((sc2 - sch * 100) / 10);
        scu = (int)Mathf.Floor(sc2 - sch * 100 - scd * 10);
        sc2Renderer[lv * 3 - 3].sprite = scores[scu];
        sc2Renderer[1 + (lv * 3 - 3)].sprite = scores[scd];
        sc2Renderer[2 + (lv * 3 - 3)].sprite = scores[sch];

        round.text = "Round " + level;
        roundGO.SetActive(true);
        rtime = Time.time;
        // isRP2 is true about half the time.
        if (Random.Range(.1f,.3f) > .2f) {
            isRP2 = true;
        } else isRP2 = false;
        // ResetBall flips isP2 before the first shot. Two-player games therefore start with player
        // 1, and one-player games start with the computer when isRP2 is false.
        if (nplayer == 1) isP2 = isRP2;
        else isP2 = true;
        ft = 0;

        // ResetBall raises nshoot from -1 to 0, which makes it choose a new shooting spot.
        ResetBall();
        inPlay = true;

    }

    void Update () {
        // Once the end screen has shown for 5.5 s, round 1's court returns and ZAwake runs on the
        // Controller object's component. Clearing endtime makes this happen once.
        if(endtime>0 && Time.time > endtime + 5.5f) {
            for(int i=0;i<6;i++) {
                courts[i].SetActive(false);
            }
            courts[0].SetActive(true);
            canvasEnd.SetActive(false);
            GameObject.Find("Controller").GetComponent<Controller>().ZAwake();
            endtime = 0;
        }
        if (!inPlay) return;
        // The first 1.5 s of each round only show the round banner.
        if (Time.time < rtime+1.5f) return;
        roundGO.SetActive(false);


        // Human input drives player 1's turns, and both turns in two-player games.
        if (!isP2 || nplayer == 2) {
            List<Touch> l = InputHelper.GetTouches();
            // Real touches are read only when the mouse gives none. On the release frame the Ended
            // touch still counts as contact, so the throw lands one frame later.
            if(l.Count==0)
                l = new List<Touch>(Input.touches);

            if (l.Count>0) {
                touch = l[0];
                // Drag is measured from the shot's first contact, not frame to frame, and divided
                // by 3.
                if (touching) {
                    dx = (touch.position.x - touch1.position.x) / 3;

                    dy = (touch.position.y - touch1.position.y) / 3;

                    // dx is held to ±150 and dy to -85..30. Pulling down 90 pixels gives dy -30,
                    // which stretches the guide to 1.75 times its height (1 - (-30)/40).
                    dx = (dx < 150f) ? dx : 150f;
                    dx = (dx > -150f) ? dx : -150f;
                    dy = (dy < 30f) ? dy : 30f;
                    dy = (dy > -85f) ? dy : -85f;
                    Debug.Log("Next Touch: " + dx + " : " + dy + "  ");
                    guide.localScale = new Vector3(scale.x,scale.y * (1f - dy / 40),scale.z);
                    guide.transform.LookAt(new Vector3(bxx,.5f + dy / 5000,-dx/12));
                } else if (!touched) {
                    touched = true;
                    touch1 = touch;
                    touching = true;
                }
            } else {
                // A release throws at most once per shot.
                if (touched && !thrown) {
                    thrown = true;
                    body.isKinematic = false;
                    guide.gameObject.SetActive(false);
                    // Horizontal force is 65-1.6*dy along the guide's heading and upward force
                    // 80-5.5*dy; for dy -20 that is 97 and 190.
                    body.AddForce((65f-dy*1.6f) * Mathf.Sin(Mathf.Deg2Rad * guide.eulerAngles.y), 80f - dy * 5.5f, (65f-dy*1.6f) * Mathf.Cos(Mathf.Deg2Rad * guide.eulerAngles.y));
                    follow = true;
                }
                touching = false;
            }
        } else {
            // On the computer's turn, each frame either counts down to a scheduled throw, locks
            // the aim when it is near the target, or nudges the aim toward the target.
            if (!thrown) {
                // Waits dshootp2 frames with the aim fixed, then throws with the same force
                // formula as a human drag.
                if (shootp2 && !thrown) {
                    if (dshootp2 > 0)
                        dshootp2--;
                    else {
                        guide.localScale = new Vector3(scale.x,scale.y * (1f - dy / 40),scale.z);
                        guide.transform.LookAt(new Vector3(bxx,.5f + dy / 5000,-dx / 12));
                        thrown = true;
                        body.isKinematic = false;
                        guide.gameObject.SetActive(false);

                        body.AddForce((65f-dy*1.6f) * Mathf.Sin(Mathf.Deg2Rad * guide.eulerAngles.y), 80f - dy * 5.5f, (65f-dy*1.6f) * Mathf.Cos(Mathf.Deg2Rad * guide.eulerAngles.y));
                        follow = true;
                    }
                }else if (!shootp2 && Random.Range(0,6) == 0 && Mathf.Abs(Mathf.Abs(dx) - Mathf.Abs(p2dx)) < 2 && Mathf.Abs(Mathf.Abs(dy)-Mathf.Abs(p2dy))<1.5f) {
                    // The random bounds and the division are integers, so the added offset is -2
                    // to 1 at level 1, -1 or 0 at level 2, and 0 from level 3 on.
                    dy = p2dy + Random.Range(-2+level/5,2-level/5)/(level);
                    // With no sideways target, the remaining dx shrinks by 15 times the level.
                    if(p2dx==0)
                        dx = dx/(level*15);
                    guide.localScale = new Vector3(scale.x,scale.y * (1f - dy / 40),scale.z);
                    guide.transform.LookAt(new Vector3(bxx,.5f + dy / 5000,-dx / 12));
                    shootp2 = true;
                    dshootp2 = Random.Range(12,22);

                } else if (Random.Range(0f,6f) < 1) {
                    dx += Random.Range(-2f + (dx < p2dx - 8 ? 2: 0) + (dx > p2dx + 8 ? -3f : 0) + (dx < p2dx - 1.5f ? 1:0) + (dx > p2dx + 1.5f ? -1 : 0),2f + (dx<p2dx-8 ? 2 : 0) + (dx>p2dx+8 ? -2f : 0) + (dx>p2dx + 1.5f ? -1 : 0) + (dx<p2dx-1.5f ? 1:0))/6;

                    dy += Random.Range (-2f+(dy<p2dy-8 ? 6:0) + (dy<p2dy-5 ? 4: 0) + (dy<p2dy-2 ? 3:0) + (dy>p2dy+2 ? -3 : 0),2f+(dy>p2dy+6 ? -5 : 0) + (dy<p2dy-2 ? 3:0) + (dy>p2dy+2 ? -3 : 0) + (dy<p2dy-8 ? 6:0) + (dy<p2dy-5 ? 4: 0) + (dy<p2dy-2 ? 3:0) + (dy>p2dy+2 ? -3 : 0))/(Mathf.Abs(Mathf.Abs(dy)-Mathf.Abs(p2dy))< 2.75f?3:.75f);
                    guide.localScale = new Vector3(scale.x,scale.y * (1f- dy/ 40),scale.z);
                    guide.transform.LookAt(new Vector3(bxx,.5f + dy / 5000,-dx / 12));
                }
            }
        }
        // The counter resets only while the ball is above 0.11 and rising at 0.05 or more, so 75
        // frames of falling, settling or rolling end the shot.
        if (thrown && (body.position.y<.11f || body.velocity.y < .05f)) {
            nstay++;
        }else nstay = 0;
        if (nstay > 75)
            ResetBall();

        if (follow) {
            // Each frame the camera covers smooth × deltaTime of the gap, about 0.8% at 60 fps.
            cam.transform.position = Vector3.Lerp(cam.transform.position,body.transform.position,smooth * Time.deltaTime);

        }
        // From 20, the nine frames with ncd 19 to 11 move circle 0 one way and the eleven frames
        // 10 to 0 move it back. Circles 1 and 2 are placed from circle 0's new position.
        if (ncd > 0) {
            ncd--;
            if (ncd <= 10) {
                circles[0].position = new Vector3(circles[0].position.x + cdx * .01f,circles[0].position.y,circles[0].position.z + cdy * .01f);
                circles[1].position = new Vector3(circles[0].position.x - cdx * .01f,circles[0].position.y + cdy * .006f,circles[0].position.z - cdy * .01f);
                circles[2].position = new Vector3(circles[0].position.x + cdx * .01f,circles[0].position.y + cdy * .01f ,circles[0].position.z + cdy * .01f);
            } else {
                circles[0].position = new Vector3(circles[0].position.x - cdx * .01f,circles[0].position.y,circles[0].position.z - cdy * .01f);
                circles[1].position = new Vector3(circles[0].position.x + cdx * .01f,circles[0].position.y - cdy * .006f,circles[0].position.z + cdy * .01f);
                circles[2].position = new Vector3(circles[0].position.x - cdx * .01f,circles[0].position.y - cdy * .01f,circles[0].position.z - cdy * .01f);
            }
            // Restoring the saved positions removes the drift left by the uneven step counts.
            if (ncd == 0) {
                circles[0].position = cpos[0];
                circles[1].position = cpos[1];
                circles[2].position = cpos[2];
            }
        }
        if (nsct > 0) nsct--;
    }

    /// <summary>
    /// Ends the current shot and sets up the next. It counts the shot, switches turns, picks the
    /// ball, places ball, camera and guide, and picks the computer's target.
    /// </summary>
    void ResetBall() {
        nshoot++;
        // NextLevel sets nshoot back to 0 and may call PEnd; the setup below still runs
        // afterwards.
        if (nshoot >= 8)
            NextLevel();

        isP2 = !isP2;

        if (!isP2) {
            isP2 = false;
            p1Text.SetActive(true);

            p2Text.SetActive(false);

            // A streak survives only if the player's previous shot scored.
            if (!lastScoredP1) nScoredP1 = 0;
            lastScoredP1 = false;

        } else {
            isP2 = true;
            p1Text.SetActive(false);
            p2Text.SetActive(true);

            if (!lastScoredP2) nScoredP2 = 0;
            lastScoredP2 = false;
        }
        // SetBalls must run before body is used, because it replaces body with the active ball's
        // Rigidbody.
        SetBalls();
        // mali2 0 gives 18.7, and mali2 5 gives about 36.5.
        p2mult = 18.7f * (1f + mali2 / 5.25f);
        p2dy = 0;
        shootp2 = false;

        body.isKinematic = true;
        // The spot is chosen only on a round's first shot, so all eight shots of a round come from
        // one place.
        if (nshoot == 0) {
            // At level 2, dbx is 4.35 minus 1.5 to 2.0, so 2.35 to 2.85, and the angle range is
            // ±π/2 divided by 2.5. Round 1 is fixed at distance 1.5, straight on.
            dbx = bxx - Random.Range(1.5f,2.6f - .1f * (8 - (level < 8 ? level : 8)));
            angle = Random.Range(-1.570795f,1.570795f) / (3 - (.25f * (level < 8 ? level : 8)));
            if (level == 1) {
                dbx = 1.5f;
                angle = 0;
            }
        }
        drx = dbx;
        float rx = dbx, rx2 = dbx + 1.5f;
        float cosf = Mathf.Cos(angle);
        float sinf = Mathf.Sin(angle);
        // Ball, guide and camera lie on one line through the target at this angle, with the camera
        // 1.5 farther back.
        body.transform.position = new Vector3(bxx - cosf * dbx,by,sinf * dbx);

        cam.transform.position = new Vector3(bxx - cosf * rx2,cy,sinf * rx2);
        guide.transform.position = new Vector3(bxx - cosf * rx,gy,sinf * rx);
        cam.transform.LookAt(new Vector3(bxx,bxy,0));
        guide.transform.LookAt(new Vector3(bxx,bxy,0));
        guide.localScale = scale;
        euler = guide.eulerAngles;
        nstay = 0;
        touching = false;
        touched = false;
        thrown = false;
        dx = 0;
        dy = 0;
        follow = false;
        ncd = 0;
        for (int i = 0;i < 5;i++) {
            winMessage[i].SetActive(false);
            winScore[i].SetActive(false);
        }
        // dx and dy were just zeroed, so this points the guide at (bxx, 0.5, 0).
        guide.transform.LookAt(new Vector3(bxx,.5f + dy / 5000,-dx / 12));
        guide.gameObject.SetActive(true);
        // With drx 1.5 and mali2 0 the target is about -19.87, or -22.95 after the level-1 factor,
        // before noise.
        p2dy = -p2mult * (drx - (drx + 2) / 8);
        if (level == 1) p2dy *= 1.155f;
        // Noise is (8 - level) times a value from -1 to 0.75, so level 1 adds -7 to 5.25 and later
        // levels add less.
        p2dy += Random.Range(-1,.75f) * (8 - (level < 8 ? level : 8));
        // One setup in three aims sideways in proportion to the ball's z offset and raises the dy
        // target to match.
        if(Random.Range(0,3)<1){
            p2dx = body.transform.position.z * -2.5f;
            p2dy*=1.04f + Mathf.Abs(p2dx/420);
        } else p2dx = 0;
        p2dx += Random.Range(-.15f,.15f) * (8 - (level < 8 ? level : 8));
    }
    /// <summary>
    /// Records a basket (scored true) or other contact for the current shooter. It then starts a
    /// 20-frame circle shake unless a basket already started one in the last 40 frames.
    /// </summary>
    public void OnTrigger(bool scored) {
        if (scored) {
            // A shot counts at most once; later calls for the same shot leave scores unchanged.
            if (!isP2 && lastScoredP1) {

            } else if (isP2 && lastScoredP2) {

            } else {
                if (!isP2) {
                    lastScoredP1 = true;
                    winMessage[nScoredP1].SetActive(true);
                    winScore[nScoredP1].SetActive(true);
                    nScoredP1++;
                    // Streak bonus: the first basket of a run is worth 50, the second 100, the
                    // third 150.
                    sc1 += nScoredP1 * 50;

                    // Scores wrap at 1000 to fit three digits; for example, 350 splits into 3, 5
                    // and 0.
                    if (sc1 >= 1000) sc1 -= 1000;
                    int sch = (int)Mathf.Floor(sc1 / 100);
                    int scd = (int)Mathf.Floor((sc1 - sch * 100) / 10);
                    int scu = (int)Mathf.Floor(sc1 - sch * 100 - scd * 10);
                    // scp shifts the digits to the round's sprite set.
                    sc1Renderer[lv * 3 - 3].sprite = scores[scu + scp];
                    sc1Renderer[1 + (lv * 3 - 3)].sprite = scores[scd + scp];
                    sc1Renderer[2 + (lv * 3 - 3)].sprite = scores[sch + scp];

                } else {
                    lastScoredP2 = true;
                    winMessage[nScoredP2].SetActive(true);
                    winScore[nScoredP2].SetActive(true);
                    nScoredP2++;
                    sc2 += nScoredP2 * 50;

                    if (sc2 >= 1000) sc2 -= 1000;
                    int sch = (int)Mathf.Floor(sc2 / 100);
                    int scd = (int)Mathf.Floor((sc2 - sch * 100) / 10);
                    int scu = (int)Mathf.Floor(sc2 - sch * 100 - scd * 10);
                    sc2Renderer[lv * 3 - 3].sprite = scores[scu + scp];
                    sc2Renderer[1 + (lv * 3 - 3)].sprite = scores[scd + scp];
                    sc2Renderer[2 + (lv * 3 - 3)].sprite = scores[sch + scp];
                }
            }
        }
        if (nsct > 0) return;
        cdx = Random.Range(-.4f,.4f);
        cdz = Random.Range(-.4f,.4f);
        cdy = Random.Range(-.5f,.5f);
        ncd = 20;
        if (scored) {
            nsct = 40;
        }
        Debug.Log("Basket!");
    }
    /// <summary>
    /// Shows only the current shooter's ball (mali or mali2, 0 to 5) and points ball and body at
    /// it.
    /// </summary>
    void SetBalls() {
        for (int i = 0;i < 6;i++) {
            balls[i].SetActive(false);

        }
        int m = 0;
        if (!isP2)
            m = mali;
        else m = mali2;

        balls[m].SetActive(true);
        ball = balls[m];
        body = ball.GetComponent<Rigidbody>();
    }
    /// <summary>
    /// Saves the finished round's scores and advances level. After round 6 it ends the match;
    /// otherwise it shows the next court with zeroed score digits.
    /// </summary>
    void NextLevel() {
        scs1[level - 1] = sc1;
        scs2[level - 1] = sc2;
        level++;
        lv = level;
        if (lv > 6) {
            PEnd();
            return;
        }
        for (int i = 0;i < 6;i++) {
            courts[i].SetActive(false);
        }
        courts[lv - 1].SetActive(true);
        // scp must be set before the digits are drawn, so they use the new round's sprite set.
        scp = 10 * scplus[level-1];
        sc1 = 0;

        int sch = (int)Mathf.Floor(sc1 / 100);
        int scd = (int)Mathf.Floor((sc1 - sch * 100) / 10);
        int scu = (int)Mathf.Floor(sc1 - sch * 100 - scd * 10);
        sc1Renderer[lv * 3 - 3].sprite = scores[scu + scp];
        sc1Renderer[1 + (lv * 3 - 3)].sprite = scores[scd + scp];
        sc1Renderer[2 + (lv * 3 - 3)].sprite = scores[sch + scp];
        sc2 = 0;
        sch = (int)Mathf.Floor(sc2 / 100);
        scd = (int)Mathf.Floor((sc2 - sch * 100) / 10);
        scu = (int)Mathf.Floor(sc2 - sch * 100 - scd * 10);
        sc2Renderer[lv * 3 - 3].sprite = scores[scu + scp];
        sc2Renderer[1 + (lv * 3 - 3)].sprite = scores[scd + scp];
        sc2Renderer[2 + (lv * 3 - 3)].sprite = scores[sch + scp];
        // isRP2 flips each round, so the first thrower alternates in one-player games; ResetBall
        // flips isP2 once more right after.
        isRP2 = !isRP2;
        if (nplayer == 1) isP2 = isRP2;
        else isP2 = true;
        nScoredP1 = 0;
        nScoredP2 = 0;
        lastScoredP1 = false;
        lastScoredP2 = false;
        nshoot = 0;
        round.text = "Round " + level;
        roundGO.SetActive(true);
        rtime = Time.time;

        // Same ad condition as in PStart.
        if(PlayerPrefs.GetInt("bb.fv",0)==0 && interstitial != null && interstitial.IsLoaded()){
            interstitial.Show();
        }
    }

    /// <summary>
    /// Creates a fresh interstitial with load, fail and close handlers and requests it; the ad is
    /// shown only once IsLoaded is true.
    /// </summary>
    public void loadInter(){
        // The ad being replaced is destroyed, which releases it and its handlers.
        if (interstitial != null) interstitial.Destroy();
        interstitial = new InterstitialAd(interid);
        interstitial.OnAdFailedToLoad += InterOnAdFailedToLoad;
        interstitial.OnAdLoaded += InterOnAdLoaded;
        interstitial.OnAdClosed += InterOnAdClosed;
        interstitial.LoadAd (new AdRequest.Builder().Build());

    }
    /// <summary>
    /// Loading a new ad after one closes leaves one ready for the next round.
    /// </summary>
    private void InterOnAdClosed(object sender, System.EventArgs e){
        Debug.Log("interClosed");
        loadInter();

    }

    private void InterOnAdLoaded(object sender, System.EventArgs e){
        Debug.Log("interLoaded");
        // A successful load resets the retry count.
        interFault=0;

    }
    private void InterOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e){
        Debug.Log("interFailedToLoad");
        interFault++;
        // Consecutive failures retry up to five times; the sixth stops loading until loadInter is
        // called again.
        if(interFault<=5) loadInter();

    }
}
