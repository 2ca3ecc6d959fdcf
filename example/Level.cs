/*
 * Builds in code the objects a level scene would hold and links each script's public fields to the
 * objects it reads. The constructor makes the top-down camera, the overlay, the terrain, the drag
 * handle, and the GameplayManager root with the fugue under it. Item then adds items as children
 * of that root. Nothing runs here: the scripts' Awake and Start come on the first Host.Step, and
 * GameplayManager.Start collects the items then, so every item must be added before that first
 * step. Mouse and Play supply the player's pointer and the passing frames.
 */
using UnityEngine;

// The host's part: one level built in code, as a loaded scene would hold it, and the player's
// mouse and frames. The game's own classes do the rest.
public class Level
{
    /// <summary>
    /// Length of each frame in seconds. Play turns a duration into a count of these frames, so one
    /// second is 50 steps.
    /// </summary>
    public const float Frame = .02f;

    public readonly GameObject root;
    public readonly GameplayManager manager;
    public readonly FugueController fugue;
    public readonly Camera camera;
    public readonly GameplayCameraManager cameraManager;
    public readonly SpriteRenderer overlay;
    public readonly DragHandleController handle;

    public Level(bool isFirstLevelOfWorld)
    {
        GameObject cameraObject = new GameObject("Main Camera");
        // Set 20 above the ground and turned 90° about x, the camera looks straight down. Its
        // local point (a, b, 20) maps to world (a, 0, b), so screen x follows world x, screen y
        // follows world z, and a depth of 20 lands on the ground plane that Mouse aims at.
        cameraObject.transform.localPosition = new Vector3(0f, 20f, 0f);
        cameraObject.transform.localEulerAngles = new Vector3(90f, 0f, 0f);
        camera = cameraObject.AddComponent<Camera>();
        // Half the view's height in world units, measured along z. On a 1000×750 screen the half
        // width along x is 10 × 1000 / 750 ≈ 13.33.
        camera.orthographicSize = 10f;
        // Off until a pause: GameplayManager passes the pause state to the camera manager's
        // BlurCamera, and the example reads this flag back.
        cameraObject.AddComponent<Blur>().enabled = false;
        overlay = new GameObject("Overlay menu").AddComponent<SpriteRenderer>();
        overlay.color = new Color(0f, 0f, 0f, 0f);
        cameraManager = cameraObject.AddComponent<GameplayCameraManager>();
        cameraManager.menuOverlayCollider = overlay.gameObject.AddComponent<BoxCollider>();
        cameraManager.menuOverlayCollider.enabled = false;

        new GameObject("Terrain").AddComponent<TerrainManager>();

        GameObject handleObject = new GameObject("Drag handle");
        handleObject.AddComponent<Animator>();
        handleObject.AddComponent<LineRenderer>();
        Child(handleObject, "extrémité 1");
        Child(handleObject, "extrémité 2");
        handle = handleObject.AddComponent<DragHandleController>();

        root = new GameObject("Level");
        manager = root.AddComponent<GameplayManager>();
        manager.cameraManager = cameraManager;
        // Makes GameplayManager.Start call StartWorld rather than StartLevel.
        manager.isFirstLevelOfWorld = isFirstLevelOfWorld;
        manager.infobulleObject = new GameObject("Infobulle objet");
        manager.infobulleFugue = new GameObject("Infobulle fugue");

        // The fugue stands at (.5, .5), the centre of cell (0, 0), because cells are the floored x
        // and z.
        GameObject rootObject = Child(root, "Fugue", .5f, .5f);
        GameObject fugueObject = Child(rootObject, "Conductor");
        fugueObject.AddComponent<CapsuleCollider>();
        fugue = fugueObject.AddComponent<FugueController>();
        manager.fugue = fugue;
        fugue.rootObject = rootObject.transform;
        fugue.modele = Child(fugueObject, "Modele");
        fugue.modele.AddComponent<Animator>();
        Child(fugue.modele, "Mesh").AddComponent<SkinnedMeshRenderer>();
        fugue.onde = Wave(fugueObject);
        fugue.descentPS = Child(fugueObject, "Descent particles").AddComponent<ParticleSystem>();
        fugue.disappearPS = Child(fugueObject, "Disappear particles").AddComponent<ParticleSystem>();
        fugue.descentCurve = fugue.rotationCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
    }

    // An item as its prefab holds it, on the level at (x, z).
    public GameplayItem Item(GameplayItem.Type type, float x, float z, bool isMovable)
    {
        // The object is named after its type, so the example's effect report prints names such as
        // Cloche. The position is local to root, which sits at the origin, so (x, z) is also the
        // world position.
        GameObject itemObject = Child(root, type.ToString(), x, z);
        itemObject.AddComponent<CapsuleCollider>();
        GameplayItem item = itemObject.AddComponent<GameplayItem>();
        item.type = type;
        item.isMovable = isMovable;
        item.model = Child(itemObject, "model");
        item.model.AddComponent<Rigidbody>();
        item.model.AddComponent<Animator>();
        Child(item.model, "Model");
        item.particleSystem = Child(itemObject, "particles");
        item.particleSystem.AddComponent<ParticleSystem>();
        item.particleSystem2 = Child(itemObject, "particles 2");
        item.particleSystem2.AddComponent<ParticleSystem>();
        item.soundEffect = Child(itemObject, "sound");
        item.soundEffect.AddComponent<AudioSource>();
        item.soundEffect2 = Child(itemObject, "sound 2");
        item.soundEffect2.AddComponent<AudioSource>();
        item.toggle1 = Child(itemObject, "orb on");
        item.toggle1.AddComponent<MeshRenderer>();
        item.toggle2 = Child(itemObject, "orb off");
        item.toggle2.AddComponent<MeshRenderer>().enabled = false;
        // A clone carries a wave of its own. GameplayManager collects it at Start along with the
        // fugue's wave and launches both together.
        if (type == GameplayItem.Type.Clone)
        {
            Wave(itemObject);
        }
        return item;
    }

    // The mouse over the level's point (x, z), then what the engine sends to the object under it.
    public void Mouse(GameObject target, float x, float z, params string[] messages)
    {
        float size = camera.orthographicSize;
        // Inverts the camera's ScreenToWorldPoint for the top-down camera. With a 1000×750 screen
        // and size 10, the point (1.7, 2.2) becomes ((1.7 / 13.33 + 1) × 500, (2.2 / 10 + 1) ×
        // 375) = (563.75, 457.5), and depth 20 brings it back to height 0. Screen is read on each
        // call, so a resize is followed.
        Input.mousePosition = new Vector3((x / (size * Screen.width / Screen.height) + 1f) * Screen.width / 2f, (z / size + 1f) * Screen.height / 2f, 20f);
        foreach (string message in messages)
        {
            // Messages go out in the order given, all within the current frame with no step
            // between them. An object with no handler for a message simply skips it.
            target.SendMessage(message, null, SendMessageOptions.DontRequireReceiver);
        }
    }

    public static void Play(float seconds)
    {
        // Rounds to the nearest whole frame: 1 s gives 50 steps, .5 s gives 25, and anything under
        // .01 s gives none.
        for (int i = 0; i < (int)(seconds / Frame + .5f); i++)
        {
            Host.Step(Frame);
        }
    }

    static WaveController Wave(GameObject parent)
    {
        GameObject wave = Child(parent, "onde");
        wave.AddComponent<LineRenderer>();
        wave.AddComponent<CircleRenderer>();
        return wave.AddComponent<WaveController>();
    }

    static GameObject Child(GameObject parent, string name, float x = 0f, float z = 0f)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = new Vector3(x, 0f, z);
        return child;
    }
}
