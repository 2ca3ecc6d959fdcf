/*
 * Drives an animated model that stays hidden until StartWorld or StartLevel; StartWorld drops it
 * from 25 units up while spinning it. Start attaches FixedItem or MovableItem depending on
 * isMovable. Update runs the descent and a 7-second idle timer that sets the IdleRandom animator
 * float, and both stop while paused. A short click launches waves through GameplayManager, which
 * SetGameplayManager must provide before clicks, TriggerPattern or OnMoved.
 */
using UnityEngine;

public class FugueController : MonoBehaviour {
    public AnimationCurve descentCurve;
    public AnimationCurve rotationCurve;

    public ParticleSystem descentPS;
    public ParticleSystem disappearPS;

    public WaveController onde;
    public GameObject modele;

    public bool isMovable = true;

    public Animator menuAnimator;

    public float descentSpeed = 5f;

    public Transform rootObject;

    /// <summary>
    /// Set by GiveControl; while false, mouse presses start no click timer, so releases do nothing.
    /// </summary>
    bool hasControl;
    bool isPaused;

    [HideInInspector]
    public bool isConducting;

    GameplayManager gameplayManager;
    SkinnedMeshRenderer modeleRenderer;

    Animator animator;
    Timer clickTimer;

    [HideInInspector]
    public bool canLaunchWave;


    bool isDescending;

    Vector3 currentPosition;
    Vector3 restPosition;
    Vector3 raisedPosition;
    float t;

    Vector3 startAngles;
    Vector3 endAngles;
    Vector3 currentAngles;

    float idleRandom;

    Timer idleTimer;

	// Use this for initialization
	void Awake ()
    {
        clickTimer = new Timer();
        restPosition = modele.transform.localPosition;
        animator = modele.GetComponent<Animator>();
        modeleRenderer = modele.GetComponentInChildren<SkinnedMeshRenderer>();
        // Hidden until StartWorld or StartLevel turns it back on.
        modeleRenderer.enabled = false;

        idleTimer = new Timer();
	}

    void Start()
    {
        if (!isMovable)
        {
            gameObject.AddComponent<FixedItem>();
            // When not movable, animator layer 1 gets zero weight here, in OnEnable and in
            // StartLevel.
            animator.SetLayerWeight(1, 0f);
        }
        else
        {
            MovableItem mi = gameObject.AddComponent<MovableItem>();
            mi.model = modele;
            mi.SetParentObject(rootObject);
            mi.Initialize();
        }
    }

    void OnEnable()
    {
        if (!isMovable)
        {
            animator.SetLayerWeight(1, 0f);
        }
    }

    void Update()
    {

        if (!isPaused)
        {
            //vérifie constament si le joueur est en IDLE pour lancer l'animation d'attente
            if (animator.GetCurrentAnimatorStateInfo(0).IsName ("Idle01"))
            {
                if (!idleTimer.running)
                {
                    // The timer restarts every time it has been stopped while Idle01 plays, so
                    // IdleRandom is set again about every 7 seconds.
                    idleTimer.Start();
                }
                else if (idleTimer.GetElapsedTimeSecs() > 7.0f)
                {
                    animator.SetFloat("IdleRandom", Random.Range(0.51f, 3.5f));
                    idleTimer.Stop();

                }
            }
            else
            {
                // Leaving Idle01 resets IdleRandom to 0 and stops the timer, so the count starts
                // over on return.
                animator.SetFloat("IdleRandom", 0f);
                idleTimer.Stop();
            }

            if (isDescending)
            {
                Descend();
            }

        }
	}

    public void StartWorld()
    {

        // The descent starts from raisedPosition, 25 units above the rest pose, and moves down
        // to restPosition.
        raisedPosition = new Vector3(modele.transform.localPosition.x, modele.transform.localPosition.y + 25, modele.transform.localPosition.z);
        modele.transform.localPosition = raisedPosition;
        currentPosition = raisedPosition;
        startAngles = modele.transform.localEulerAngles;
        modeleRenderer.enabled = true;
        animator.Play("Descending");
        descentPS.Play();

        isDescending = true;
        t = 0;

    }




    public void StartLevel()
    {
        modeleRenderer.enabled = true;
        animator.Play("Landing2");
        disappearPS.Play();
        if (!isMovable)
        {
            animator.SetLayerWeight(1, 0f);
        }
        
    }

    void OnMouseDown()
    {
        if (hasControl)
        {
            clickTimer.Start();
            canLaunchWave = true;
        }
    }

    void OnMouseUpAsButton()
    {
        if (clickTimer.running)
        {
            clickTimer.Stop();

            // A tap counts only when released within half a second while canLaunchWave is still
            // true.
            if (clickTimer.GetElapsedTimeSecs() < .5f && canLaunchWave)
            {
                // Sends FixPosition(true) to the root's parent and all its children; objects
                // without that method are skipped.
                rootObject.parent.BroadcastMessage("FixPosition", true, SendMessageOptions.DontRequireReceiver);
                animator.SetBool("Conduct", true);
                isConducting = true;
                gameplayManager.LaunchWaves();
            }
        }
    }

    public void Descend()
    {
        // t reaches 1 after 20 / descentSpeed seconds, which is 4 s at the default 5.
        t += Time.deltaTime / 20f * descentSpeed;

        if (t <= 1f)
        {
            currentPosition.y = Mathf.Lerp(raisedPosition.y, restPosition.y, descentCurve.Evaluate(t));
            modele.transform.localPosition = currentPosition;

            // Two full turns over the descent; currentAngles keeps x and z at 0, so only the y
            // angle of startAngles is used.
            currentAngles.y = Mathf.Lerp(startAngles.y, startAngles.y + 720, rotationCurve.Evaluate(t));
            modele.transform.localEulerAngles = currentAngles;
        }
        else
        {
            // Snaps exactly to the rest pose once t passes 1, whatever value the curves ended on.
            modele.transform.localPosition = restPosition;
            isDescending = false;
        }

    }

    public void TriggerPattern()
    {
        gameplayManager.RingPattern();
    }

    public void Disappear()
    {
        disappearPS.Play();
        modeleRenderer.enabled = false;
    }

    public void ResetIdleTimer()
    {
        idleTimer.Stop();
    }

    public void OnMoved()
    {
        gameplayManager.InfobulleOnFugueMoved();
    }

    public void SetGameplayManager(GameplayManager gm)
    {
        gameplayManager = gm;
    }

    public void GiveControl(bool b)
    {
        hasControl = b;
    }

    public void OnPauseGame()
    {
        isPaused = true;
        // The pause flag and a zero animator speed together halt both animation and descent;
        // OnResumeGame restores speed 1.
        animator.speed = 0f;
    }

    public void OnResumeGame()
    {
        isPaused = false;
        animator.speed = 1f;
    }
}
