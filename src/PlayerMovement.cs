/*
 * Moves the player through a dynamic Rigidbody2D, lets them talk to whatever is in front, and
 * rolls random battles while they walk in tall grass. Update reads input and interaction.
 * FixedUpdate applies velocity and records the position the grass trigger compares against. The
 * trigger callbacks build an encounter counter that GameManager clears after each battle. Other
 * scripts freeze the player by disabling this component.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public float Speed;
    private Animator _animator;
    private SpriteRenderer _sr;
    private Rigidbody2D _rigidbody2D;
    private Vector2 _movement;
    public bool AbleToMove = true;
    /// <summary>
    /// Counts moving trigger stays in grass. Together with _nextEncounter, a threshold redrawn from
    /// Random.value, it decides when a battle starts.
    /// </summary>
    private int _encounterValue = 0;
    private float _nextEncounter;
    private bool _inTallGrass;
    private bool _wasInTallGrass;
    private Vector2 _lastPos;

    private void Awake()
    {
        _rigidbody2D = GetComponent<Rigidbody2D>();
        _animator = GetComponent<Animator>();
        _sr = GetComponent<SpriteRenderer>();
    }

    private void OnEnable()
    {
        _rigidbody2D.velocity = Vector3.zero;
        _rigidbody2D.bodyType = RigidbodyType2D.Dynamic;
        Input.ResetInputAxes();
    }

    private void OnDisable()
    {
        _movement = Vector2.zero;
        _rigidbody2D.velocity = Vector3.zero;
        // A static body cannot be pushed while control is off, and resetting the axes stops a held
        // key from carrying over.
        _rigidbody2D.bodyType = RigidbodyType2D.Static;
        Input.ResetInputAxes();
    }

    private void Update()
    {
        if (!GameVars.Instance.WatchedInitialCutscene || GameManager.Instance.IsInBattle() || !AbleToMove)
            return;

        float x = Input.GetAxisRaw("Horizontal");
        float y = Input.GetAxisRaw("Vertical");

        // Normalizing keeps diagonal speed equal to straight speed.
        _movement = new Vector2(x, y).normalized;

        if (_animator != null)
        {
            _animator.SetBool("isWalking", _movement.magnitude > 0.05f);
            if (_movement.magnitude > 0.05f)
            {
                _animator.SetFloat("Horizontal", x);
                _animator.SetFloat("Vertical", y);
            }
        }

        if (Input.GetButtonDown("Submit"))
        {
            int lookX, lookY;

            // Facing comes from the current sprite's name: "vorne" faces down, "hinten" up,
            // "seite" without flipX left, and anything else right.
            var spriteName = _sr.sprite.name;
            if (spriteName.Contains("vorne"))
            {
                lookX = 0;
                lookY = -1;
            }
            else if (spriteName.Contains("hinten"))
            {
                lookX = 0;
                lookY = 1;

            }
            else if (spriteName.Contains("seite") && !_sr.flipX)
            {
                lookX = -1;
                lookY = 0;
            }
            else
            {
                lookX = 1;
                lookY = 0;
            }

            var lookingAt = new Vector2(lookX, lookY);
            // The ray starts 0.1 above the pivot and reaches 0.2 units, so only objects right
            // beside the player respond.
            RaycastHit2D hit = Physics2D.Raycast(new Vector2(transform.position.x, transform.position.y + 0.1f), lookingAt, 0.2f);
            if (hit && hit.collider != null)
            {
                Debug.Log(hit.collider.gameObject.name);
                var dialogueScript = hit.collider.gameObject.GetComponent<DialogueScript>();

                if (dialogueScript != null)
                {
                    GameManager.Instance.StartDialogue(dialogueScript.exchange);
                }

                var popeScript = hit.collider.gameObject.GetComponent<PopeInteraction>();
                if (popeScript != null)
                {
                    popeScript.Init();
                }
            }
        }

        GameVars.Instance.Position = transform.position;
    }

    private void FixedUpdate()
    {
        _rigidbody2D.velocity = _movement * Speed;
        _lastPos = _rigidbody2D.position;
        
        // The counter resets only after a physics step that is neither in grass nor just out of
        // it. Leaving via OnTriggerExit2D keeps it for one extra step.
        if (!_inTallGrass && !_wasInTallGrass)
        {
            _encounterValue = 0;
            _nextEncounter = Random.value;
        }
        if(!_inTallGrass)
            _wasInTallGrass = false;
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (!GameVars.Instance.WatchedInitialCutscene)
            return;
        
        // A stay counts only if the body moved since FixedUpdate recorded it, so standing still in
        // grass never starts a battle.
        if (other.GetComponent<TallGrass>() != null && (Vector2)transform.position != _lastPos)
        {
            _wasInTallGrass = true;
            _inTallGrass = true;
            _encounterValue++;
            if (_encounterValue > 40)
            {
                // The chance grows by 0.01 per count past 40; at 65 it is 0.25, which beats a
                // threshold of 0.2. At 141 it reaches 1.01, above any Random.value, so a battle is
                // certain by then.
                var encounterChance = (_encounterValue - 40)/100f;
                Debug.Log("EncounterChance=" + encounterChance);
                if (encounterChance > _nextEncounter)
                {
                    FollowerData spawnedFollower = other.GetComponent<TallGrass>().EncounterSet.GetEncounter().GenerateFollower();
                    GameManager.Instance.StartBattle(spawnedFollower);
                    _encounterValue = 0;
                    _nextEncounter = Random.value;
                }
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        // Exiting any trigger clears the flag, not only tall grass.
        _inTallGrass = false;
        _wasInTallGrass = true;
    }

    public void ResetEncounters()
    {
        _encounterValue = 0;
        _nextEncounter = Random.value;
    }
}
