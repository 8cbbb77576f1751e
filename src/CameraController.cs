using UnityEngine;

/* @desc Singleton camera that eases after the player inside the area's bounds, leading the player's motion when
 *      predictive, and shakes on request
 */
public class CameraController : MonoBehaviour
{
    public static string PREDICTIVE_KEY = "PredictiveCamera";
    public static string SHAKE_KEY = "CameraShake";

    public BaseActor _followTarget;
    public Transform _minBounds;
    public Transform _maxBounds;

    public float _followLerpRate = 5f;      // Fraction of the distance closed per second
    public float _lookAheadTime = 0.5f;     // Seconds of the target's motion the predictive camera leads by

    public bool _isDynamic = true;
    public bool _canCameraShake = true;

    protected Vector3 _position;
    protected float _shakeTimer;
    protected float _shakeIntensity;
    protected bool _shakeFreezesWhenPaused;

    public static CameraController Instance { get; protected set; }

    protected void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        _position = transform.position;
    }

    // @desc Restore settings
    protected void Start()
    {
        _isDynamic = PlayerPrefs.GetInt(PREDICTIVE_KEY, _isDynamic ? 1 : 0) == 1;
        _canCameraShake = PlayerPrefs.GetInt(SHAKE_KEY, _canCameraShake ? 1 : 0) == 1;
    }

    protected void LateUpdate()
    {
        if (_followTarget == null)
        {
            return;
        }

        _position = Vector3.Lerp(_position, GetTargetPosition(), Time.deltaTime * _followLerpRate);

        Vector3 shakeOffset = Vector3.zero;
        if (_shakeTimer > 0)
        {
            _shakeTimer -= _shakeFreezesWhenPaused ? Time.deltaTime : Time.unscaledDeltaTime;
            shakeOffset = Random.insideUnitCircle * _shakeIntensity;
        }
        transform.position = _position + shakeOffset;
    }

    // @desc Where the camera wants to be: on the target, ahead of it when predictive, inside the bounds
    public Vector3 GetTargetPosition()
    {
        Vector3 target = _followTarget.transform.position;
        if (_isDynamic)
        {
            target += (Vector3)(_followTarget._rigidBody.velocity * _lookAheadTime);
        }
        if (_minBounds != null && _maxBounds != null)
        {
            target.x = Mathf.Clamp(target.x, _minBounds.position.x, _maxBounds.position.x);
            target.y = Mathf.Clamp(target.y, _minBounds.position.y, _maxBounds.position.y);
        }
        target.z = _position.z;
        return target;
    }

    // @desc Go to the target at once
    public void SnapToTarget()
    {
        _position = GetTargetPosition();
        transform.position = _position;
    }

    public void Shake(float time, float intensity, bool freezeWhenPaused = true)
    {
        if (!_canCameraShake)
        {
            return;
        }

        _shakeTimer = time;
        _shakeIntensity = intensity;
        _shakeFreezesWhenPaused = freezeWhenPaused;
    }

    public void SetIsDynamic(bool isDynamic)
    {
        _isDynamic = isDynamic;
        PlayerPrefs.SetInt(PREDICTIVE_KEY, _isDynamic ? 1 : 0);
        PlayerPrefs.Save();
    }

    public void SetCanShake(bool canShake)
    {
        _canCameraShake = canShake;
        PlayerPrefs.SetInt(SHAKE_KEY, _canCameraShake ? 1 : 0);
        PlayerPrefs.Save();
    }
}
