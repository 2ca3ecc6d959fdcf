/*
 * Gives a level item one behaviour chosen by its type field, and most methods check that type
 * before acting. Start attaches FixedItem or MovableItem unless a MovingItem is already present.
 * Action stores the wave's WaveController and queues the item with GameplayManager. DoAction plays
 * the effect: a Cloche gets a physics push, while Reflecteur, Silencieux and Sourdine reverse,
 * toggle or suppress the origin wave. Init and Update return a Cloche's model smoothly to its
 * starting pose, and the pause methods freeze and restore its rigidbody.
 */
using UnityEngine;

public class GameplayItem : MonoBehaviour
{
    public enum Type
    {
        Cloche,
        Reflecteur,
        Sourdine,
        Silencieux,
        Clone,
        Statue
    }

    public Type type;
    public bool isMovable;

    public GameObject model;
    public GameObject particleSystem;
    public GameObject particleSystem2;
    public GameObject soundEffect;
    public GameObject soundEffect2;
    public GameObject toggle1;
    public GameObject toggle2;

    GameplayManager gameplayManager;

    /// <summary>
    /// Cloche only: the pose captured in Awake, on which the return animation ends.
    /// </summary>
    Vector3 modelPositionInit;
    Vector3 modelRotationInit;
    /// <summary>
    /// The pose captured by Init, from which the return animation starts.
    /// </summary>
    Vector3 modelPositionMax;
    Vector3 modelRotationMax;
    Vector3 modelCurrentRotation;
    float t;

    bool reinit;

    /// <summary>
    /// Set by Action and read by DoAction, so DoAction acts on the wave from the last Action call.
    /// </summary>
    WaveController actionOrigin;

    Vector3 savedVelocity;
    Vector3 savedAngularVelocity;

    Animator animator;

	// Use this for initialization
	void Awake ()
    {
        if (type == Type.Cloche)
        {
            modelPositionInit = model.transform.localPosition;
            modelRotationInit = model.transform.localEulerAngles;
        }
        else if (type == Type.Clone)
        {
            animator = model.GetComponent<Animator>();
        }
	}

    void Start()
    {
        if (!GetComponent<MovingItem>())
        {
            if (!isMovable)
            {
                gameObject.AddComponent<FixedItem>();
                GetComponent<CapsuleCollider>().enabled = false;
            }
            else
            {
                MovableItem mi = gameObject.AddComponent<MovableItem>();

                if (type == Type.Cloche)
                {
                    // A Cloche hands its child named Model to MovableItem, not the whole model
                    // object.
                    mi.model = model.transform.FindChild("Model").gameObject;
                }
                else
                {
                    mi.model = model;
                }

                if (type == Type.Cloche)
                {
                    mi.verticalAmplitude = .25f;
                }
                else
                {
                    mi.verticalAmplitude = .2f;
                }

                mi.verticalSpeed = 50f;
                mi.circularSpeed = 35f;
                mi.Initialize();
            }
        }
    }


    

	// Update is called once per frame
	void Update ()
    {
        if (type == Type.Cloche)
        {
            if (reinit)
            {
                // t counts seconds, so the return takes 1 s, eased in and out by SmoothStep.
                t += Time.deltaTime;

                // LerpAngle takes the short way round, so 350 to 10 degrees turns through 0 rather
                // than back across 180.
                modelCurrentRotation.x = Mathf.LerpAngle(modelRotationMax.x, modelRotationInit.x, Mathf.SmoothStep (0f, 1f, t));
                modelCurrentRotation.y = Mathf.LerpAngle(modelRotationMax.y, modelRotationInit.y, Mathf.SmoothStep(0f, 1f, t));
                modelCurrentRotation.z = Mathf.LerpAngle(modelRotationMax.z, modelRotationInit.z, Mathf.SmoothStep(0f, 1f, t));
                model.transform.localEulerAngles = modelCurrentRotation;
                model.transform.localPosition = Vector3.Lerp(modelPositionMax, modelPositionInit, Mathf.SmoothStep(0f, 1f, t));

                if (t >= 1f)
                {
                    reinit = false;
                    // Physics resumes once the model is back in place.
                    model.rigidbody.isKinematic = false;
                }
            }
        }
	}

    void OnMouseDown()
    {
        if (type == Type.Cloche)
        {
            // Holding the mouse on a Cloche freezes its body until release.
            model.rigidbody.isKinematic = true;
        }
    }

    void OnMouseUp()
    {
        if (type == Type.Cloche)
        {
            model.rigidbody.isKinematic = false; 
        }
    }

    public void Action(WaveController waveController)
    {
        actionOrigin = waveController;

        // No effect is applied here; GameplayManager receives the item and the wave.
        gameplayManager.AddAction(gameObject, waveController);
    }

    /// <summary>
    /// Only Cloche, Reflecteur, Silencieux and Sourdine have a branch; Clone and Statue do nothing
    /// here.
    /// </summary>
    public void DoAction()
    {
        if (type == Type.Cloche)
        {
            Vector3 direction = new Vector3 ();

            // True pushes away from the wave's object, false toward it. For an item at (3,0,4) and
            // an origin at the world origin, true gives (0.6,0,0.8) and a force of (60,0,80).
            if (actionOrigin.GetWaveDirection())
            {
                direction = new Vector3(transform.position.x - actionOrigin.gameObject.transform.position.x, 0f, transform.position.z - actionOrigin.gameObject.transform.position.z);
            } 
            else
            {
                direction = new Vector3(-transform.position.x + actionOrigin.gameObject.transform.position.x, 0f, -transform.position.z + actionOrigin.gameObject.transform.position.z);
            }

            // Height is dropped before normalizing, so the push is horizontal; an item straight
            // above or below the origin gets a zero direction and no push.
            direction.Normalize();
            model.rigidbody.AddForce(direction * 100f);
            particleSystem.GetComponent<ParticleSystem>().Play();
            soundEffect.GetComponent<AudioSource>().Play();
            
        }
        else if (type == Type.Reflecteur)
        {
            particleSystem.GetComponent<ParticleSystem>().Play();
            soundEffect.GetComponent<AudioSource>().Play();
            gameplayManager.PauseItems(.5);

            //Following condition added to fix a bug on the first wave of each level
            if (actionOrigin.IsWaveSilenced())
            {
                actionOrigin.ToggleWave();
                gameplayManager.ToggleOrbs(actionOrigin);
            }

            // Any silenced wave is toggled before this reversal, so it comes back both toggled and
            // reversed.
            actionOrigin.ChangeWaveDirection();
        }   
        else if (type == Type.Silencieux)
        {
            gameplayManager.PauseItems(.8);
            // Each pass toggles the wave's silenced state, then updates the orbs.
            actionOrigin.ToggleWave();
            gameplayManager.ToggleOrbs(actionOrigin);
        }
        else if (type == Type.Sourdine)
        {
            particleSystem.GetComponent<ParticleSystem>().Play();
            soundEffect.GetComponent<AudioSource>().Play();
            gameplayManager.PauseItems(.5);
            actionOrigin.SuppressWave(0f, 4f);
        }
    }

    public void RingBell()
    {
        if (type == Type.Cloche)
        {
            particleSystem.GetComponent<ParticleSystem>().Play();
            soundEffect.GetComponent<AudioSource>().Play();
        }
    }

    public void Init()
    { 
        if (type == Type.Cloche)
        {
            if (!reinit)
            {
                // Stopping and freezing the body keeps physics from moving the model while Update
                // animates it.
                model.rigidbody.velocity = Vector3.zero;
                model.rigidbody.angularVelocity = Vector3.zero;
                model.rigidbody.isKinematic = true;
                modelPositionMax = model.transform.localPosition;
                modelRotationMax = model.transform.localEulerAngles;
                modelCurrentRotation = Vector3.zero;
                reinit = true;
                t = 0;
            }
        }
    }


    public void ToggleOrb(WaveController wc)
    {
        if (type == Type.Silencieux)
        {
            // The effect pairs are crossed: the unsilenced case uses particleSystem2, the silenced
            // case particleSystem.
            if (!wc.IsWaveSilenced())
            {
                soundEffect.GetComponent<AudioSource>().Play();
                particleSystem2.GetComponent<ParticleSystem>().Play();
            }
            else
            {
                soundEffect2.GetComponent<AudioSource>().Play();
                particleSystem.GetComponent<ParticleSystem>().Play();
            }

            // toggle1 shows while no wave is silenced and toggle2 while at least one is, whichever
            // wave triggered this call.
            if (gameplayManager.GetSilencedWavesCount() == 0)
            {
                toggle1.GetComponent<MeshRenderer>().enabled = true;
                toggle2.GetComponent<MeshRenderer>().enabled = false;
            }
            else
            {
                toggle1.GetComponent<MeshRenderer>().enabled = false;
                toggle2.GetComponent<MeshRenderer>().enabled = true;
            }
        }
    }

    public void ReinitOrb()
    {
        // Acts only while toggle2 is showing, so an orb already in its first state gets no
        // particles.
        if (type == Type.Silencieux && !toggle1.GetComponent<MeshRenderer>().enabled)
        {
            particleSystem2.GetComponent<ParticleSystem>().Play();
            toggle1.GetComponent<MeshRenderer>().enabled = true;
            toggle2.GetComponent<MeshRenderer>().enabled = false;
        }
    }

    public void LaunchClone()
    {
        if (type == Type.Clone)
        {
            animator.SetBool("Conduct", true);
        }
    }

    public void ReinitClone()
    {
        if (type == Type.Clone)
        {
            animator.SetBool("Conduct", false);
        }
    }

    public void OnMoved()
    {
        gameplayManager.InfobulleOnObjectMoved();
    }


    public void SetGameplayManager (GameplayManager gpm)
    {
        gameplayManager = gpm;
    }

    public void OnPauseGame()
    {
        if (type == Type.Cloche)
        {
            // Velocities are saved before going kinematic so OnResumeGame can restore the motion.
            savedVelocity = model.rigidbody.velocity;
            savedAngularVelocity = model.rigidbody.angularVelocity;
            model.rigidbody.isKinematic = true;
        }
    }

    public void OnResumeGame()
    {
        if (type == Type.Cloche)
        {
            model.rigidbody.isKinematic = false;
            // VelocityChange adds the saved values as an instant change, ignoring mass.
            model.rigidbody.AddForce(savedVelocity, ForceMode.VelocityChange);
            model.rigidbody.AddTorque(savedAngularVelocity, ForceMode.VelocityChange);
        }
    }
}
