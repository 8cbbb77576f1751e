using UnityEngine;

/* @desc Plays sprite animations on a SpriteRenderer: a requested anim, or else the idle loop, or the move loop
 *      while moving on the ground, which plays slower at lower speeds
 */
public class SpriteAnimator : MonoBehaviour
{
    public SpriteRenderer _renderer;
    public SpriteAnimData _idleAnim;
    public SpriteAnimData _moveAnim;
    public SpriteAnimData[] _anims;                 // Anims that can be played by id
    public bool _isGrounded = true;

    protected SpriteAnimData _playing;
    protected bool _loop;
    protected float _frame;
    protected float _moveSpeed;

    protected void Awake()
    {
        if (_renderer == null)
        {
            _renderer = GetComponent<SpriteRenderer>();
        }
    }

    // @desc Play an anim from its first frame; one that doesn't loop gives way to the default loop when done
    public void Play(SpriteAnimData anim, bool loop)
    {
        _playing = anim;
        _loop = loop;
        _frame = 0;
    }

    // @desc Play the anim whose name hashes to the given id
    public void Play(int id, bool loop)
    {
        Play(System.Array.Find(_anims, a => Animator.StringToHash(a._name) == id), loop);
    }

    // @desc Move speed as a fraction of the actor's max
    public void SetMoveSpeed(float speed)
    {
        _moveSpeed = speed;
    }

    protected void Update()
    {
        SpriteAnimData anim = _playing ?? (_isGrounded && _moveSpeed > 0 ? _moveAnim : _idleAnim);
        if (anim == null || anim._frames.Length == 0)
        {
            return;
        }

        _frame += Time.deltaTime * anim._frameRate * (anim == _moveAnim ? _moveSpeed : 1);
        if (_playing != null && !_loop && _frame >= anim._frames.Length)
        {
            _playing = null;
            _frame = 0;
            return;
        }

        _frame %= anim._frames.Length;
        _renderer.sprite = anim._frames[(int)_frame];
    }
}
