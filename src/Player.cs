/*
 * Drives the player character, which other scripts reach through Player.Instance. Update reads raw
 * input axes and feeds them to the animator. FixedUpdate moves the Rigidbody2D by that input at
 * PlayerProfile.movementSpeed. Collisions may drop wood at trees, or trigger a bounce, camera
 * shake, particles and a sound at objects carrying AdaptiveSprite. Start needs an Animator, an
 * AudioSource and a CameraMover on the main camera.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class Player : MonoBehaviour
{
    #region Particle Systems

    [Header("Particle Systems")]
    [SerializeField] private ParticleSystem collisionParticles;

    #endregion

    #region Audio

    [Header("Audio")]
    [SerializeField] private AudioClip[] collisionAudio;

    #endregion

    [Header("Special Pickable Objects")]
    public GameObject wood;

    private Camera mainCamera;
    private CameraMover mover;
    private Rigidbody2D rb;
    private AudioSource audioSource;

    private Animator animator;

    #region Class Frameworks

    // Movement
    private Vector2 movement;
    private static Player _inst;

    #endregion


    #region Makes this class a singleton

    public static Player Instance { get { return _inst; } }

    #endregion

    private void Start()
    {
        // The first Player to run Start becomes Instance; any later one destroys its own game
        // object.
        if(_inst != null && _inst != this)
        {
            Destroy(this.gameObject);
        } else
        {
            _inst = this;
        }

        mainCamera = Camera.main;
        mover = mainCamera.GetComponent<CameraMover>();
        rb = GetComponent<Rigidbody2D>();
        audioSource = GetComponent<AudioSource>();

        animator = GetComponent<Animator>();
    }

    private void Update()
    {
        // Getting movement direction through GetAxisRawm because of the integer return values
        movement.x = Input.GetAxisRaw("Horizontal");
        movement.y = Input.GetAxisRaw("Vertical");

        animator.SetFloat("Horizontal", movement.y);
        animator.SetFloat("Vertical", movement.x);


    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.name == "Tree")
        {
            // Integer Random.Range returns 0 to 99, so values 0 through 25 give a 26 in 100 chance
            // of dropping wood.
            float choice = Random.Range(0, 100);
            if(choice <= 25)
            {
                Vector3 tempPos = this.transform.position;
                // Each offset is an integer from -2 to 1.
                tempPos.x += Random.Range(-2, 2);
                tempPos.y += Random.Range(-2, 2);


                Instantiate(wood, tempPos, Quaternion.identity);
        
            } 
        }

        if(collision.gameObject.GetComponent<AdaptiveSprite>())
        {
            collision.gameObject.GetComponent<AdaptiveSprite>().StartBounce();
            mover.StartCoroutine(mover.Shake(0.5f, 0.1f));

            ParticleSystem particle = Instantiate(collisionParticles, this.transform.localPosition, Quaternion.identity);
            Destroy(particle.gameObject, 10f);
            // Integer Random.Range excludes the upper bound, so any clip index it returns is
            // valid.
            audioSource.PlayOneShot(collisionAudio[Random.Range(0, collisionAudio.Length)]);
        }
    }

    #region Movement Methods

    private void FixedUpdate()
    {
        UpdatePlayerMovement();
    }

    // Updating palyer movement with the help of the Rigidbody's MovePosition

    private void UpdatePlayerMovement()
    {
        // Example: at speed 5 with a fixed step of 0.02 s, the player moves 0.1 units per step on
        // each axis held.
        rb.MovePosition(rb.position + movement * PlayerProfile.movementSpeed * Time.fixedDeltaTime);
    }

    #endregion
}

// This holds the Player's movement speed and stuff for later maybe
public static class PlayerProfile
{
    public static float movementSpeed = 5f;
}
