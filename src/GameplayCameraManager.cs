using UnityEngine;

public class GameplayCameraManager : MonoBehaviour
{
    public float referenceRatio = 0.75f; // Ratio d'affichage de l'écran de 750p
    public BoxCollider menuOverlayCollider;
    public float menuOverlayOpacity = 0.75f;
    public float menuOverlaySpeed = 5f;

    Vector2 screenSize;
    float screenRatio;
    float initialSize;
    bool blurCamera;
    SpriteRenderer overlaySprite;
    Blur blurEffect;

    float blurTimer;

	// Use this for initialization
	void Start () {
        initialSize = camera.orthographicSize;
        SetScreenSize();
        UpdateCameraSize();
        overlaySprite = GameObject.Find("Overlay menu").GetComponent<SpriteRenderer>();
        blurEffect = GetComponent<Blur>();

	}
	
	// Update is called once per frame
	void Update () {

        //Va chercher la grandeur de l'écran de nouveau pour voir s'il y a des changements au cours du Update
        if (screenSize.x != Screen.width || screenSize.y != Screen.height)
        {
            SetScreenSize();
            UpdateCameraSize();
        }

        if (blurCamera && overlaySprite.color.a < menuOverlayOpacity)
        {

            if (!blurEffect.enabled)
            {
                // Blur turns on when a fade-in starts, and off when a fade-out starts, from
                // whatever alpha the overlay has then.
                blurEffect.enabled = true;
            }

            // Lerp clamps at 1, so with menuOverlaySpeed 5 a whole fade takes 0.2 s. It ends exactly
            // on its target, which stops this branch.
            blurTimer += Time.deltaTime * menuOverlaySpeed;
            overlaySprite.color = new Color(overlaySprite.color.r, overlaySprite.color.g, overlaySprite.color.b, Mathf.Lerp(0f, menuOverlayOpacity, blurTimer));
        }
        else if (!blurCamera && overlaySprite.color.a > 0)
        {
           
            if (blurEffect.enabled)
            {
                blurEffect.enabled = false;
            }

            blurTimer += Time.deltaTime * menuOverlaySpeed;
            overlaySprite.color = new Color(overlaySprite.color.r, overlaySprite.color.g, overlaySprite.color.b, Mathf.Lerp(menuOverlayOpacity, 0f, blurTimer)); 
            
        }
	}


    void SetScreenSize()
    {
        screenSize.x = Screen.width;
        screenSize.y = Screen.height;
        screenRatio = screenSize.x / screenSize.y;
    }

    void UpdateCameraSize()
    {
        // Keeps the visible width constant: half-width = size × aspect = initialSize ×
        // referenceRatio. For example, initialSize 10 on 1000×750 (aspect 1.333) gives size 5.625
        // and half-width 7.5. The size is always computed from initialSize, so repeated resizes do
        // not compound.
        camera.orthographicSize = initialSize / (screenRatio / referenceRatio);
        // The y scale follows the camera size: a size of 10 gives a scale of 1.
        transform.localScale = new Vector3(transform.localScale.x, camera.orthographicSize / 10, transform.localScale.z);
    }

    public void BlurCamera (bool b)
    {
        blurCamera = b;
        // The fade goes on from the overlay's current alpha, so a fade cut short turns back smoothly.
        blurTimer = b ? overlaySprite.color.a / menuOverlayOpacity : 1f - overlaySprite.color.a / menuOverlayOpacity;
        menuOverlayCollider.enabled = b;
    }


}
