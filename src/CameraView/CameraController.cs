/*
 * Drives a camera from mouse drag, two-finger pinch and scroll wheel, and tweens it to preset
 * poses. Update reads input every frame: a left-button drag goes to Rotation, which builds up
 * target angles, eases toward them with SmoothDamp and applies them relative to _startRotation.
 * Pinch and wheel input go to Zoom, which changes the field of view. StartMovingSequence turns
 * rotation off and tweens rotation and field of view with DOTween. It then sets the caller's
 * rotation flag once the rotation tween ends. While the tween runs, Update's Rotation can't
 * overwrite it. The injected ViewportEventTrigger also switches the rotation flag as the pointer
 * enters or leaves the viewport.
 */
using DG.Tweening;
using Dalvitix.Runtime.Events;
using Dalvitix.Runtime.UI;
using System;
using System.Collections;
using UnityEngine;
using Zenject;

namespace Dalvitix.Runtime.CameraView
{
    public class CameraController : MonoBehaviour
    {
        [SerializeField] private Camera _camera;

        /// <summary>
        /// Multiplies the raw Mouse X and Mouse Y axis values before they are added to the target
        /// angles.
        /// </summary>
        [SerializeField, Range(1f, 5f)] private float _sensitivityRotate = 3f;
        [SerializeField, Range(0.1f, 1f)] private float _smoothnessTimeRotate = 0.2f;

        [SerializeField, Range(10, 50)] private float _mouseScrollWheelSensitivity = 20f;
        [SerializeField, Range(0.001f, 0.005f)] private float _sensitivityTouchZoom = 0.005f;
        [SerializeField, Range(0.2f, 1f)] private float _smoothnessTimeZoom = 0.5f;

        private Coroutine _moveCoroutine;

        /// <summary>
        /// The plain angles are input targets; the Current angles trail them through SmoothDamp,
        /// which keeps its state in the velocity fields between calls.
        /// </summary>
        private float _xRotation;
        private float _yRotation;
        private float _xCurrentRotation;
        private float _yCurrentRotation;
        private float _xCurrentVelocity;
        private float _yCurrentVelocity;
        private float _zCurrentRotation;

        /// <summary>
        /// Pitch is clamped to ±90 degrees, and the field of view to 50–80 degrees.
        /// </summary>
        private const float MIN_CAMERA_ROTATE = -90f;
        private const float MAX_CAMERA_ROTATE = 90f;
        private const float MIN_CAMERA_FIELD_OF_VIEW = 50f;
        private const float MAX_CAMERA_FIELD_OF_VIEW = 80f;

        private float _prevMagnitude;
        private float _currentMagnitude;
        private float _differenceMagnitude;

        private float _incrementZoom;
        private float _currentIncrementZoom;

        /// <summary>
        /// False while the pointer is over the viewport or a move tween is running; _pinch
        /// separately blocks mouse rotation while two touches are down.
        /// </summary>
        private bool _abilityRotation;
        private bool _pinch;
        private float _currentZoomVelocity;

        private Touch _touchZero;
        private Touch _touchOne;
        private Vector2 _touchZeroPrevPos;
        private Vector2 _touchOnePrevPos;

        /// <summary>
        /// Base pose that mouse angles are applied on top of; it is replaced by
        /// SetStartRotateCameraForMouse.
        /// </summary>
        private Quaternion _startRotation;

        private ViewportEventTrigger _viewportEventTrigger;

        [Inject]
        private void Construct(ViewportEventTrigger viewportEventTrigger)
        {
            _viewportEventTrigger = viewportEventTrigger;
        }

        private void OnEnable()
        {
            // Subscribing in OnEnable and unsubscribing in OnDisable means a disabled controller
            // ignores viewport enter and exit events.
            _viewportEventTrigger.PointerEnterExitEvent += SetAbilityRotation;
        }

        private void OnDisable()
        {
            _viewportEventTrigger.PointerEnterExitEvent -= SetAbilityRotation;
        }

        private void Start()
        {
            // Rotation starts allowed until the viewport or a move sequence turns it off.
            _abilityRotation = true;
        }
        
        private void SetAbilityRotation(bool abilityRotation)
        {
            _abilityRotation = abilityRotation;
        }

        /// <summary>
        /// Rotation is called only while the button is held, so SmoothDamp advances only during a
        /// drag. Example: Mouse Y 2 with sensitivity 3 adds 6 to the pitch target, which is then
        /// clamped at 90. Yaw is not clamped and is negated in the Euler call.
        /// </summary>
        private void Rotation(float xRotation, float yRotation)
        {
            _xRotation += xRotation * _sensitivityRotate;
            _yRotation += yRotation * _sensitivityRotate;
            _yRotation = Mathf.Clamp(_yRotation, MIN_CAMERA_ROTATE, MAX_CAMERA_ROTATE);

            _xCurrentRotation = Mathf.SmoothDamp(_xCurrentRotation, _xRotation, ref _xCurrentVelocity, _smoothnessTimeRotate);
            _yCurrentRotation = Mathf.SmoothDamp(_yCurrentRotation, _yRotation, ref _yCurrentVelocity, _smoothnessTimeRotate);

            transform.rotation = _startRotation * Quaternion.Euler(_yCurrentRotation, -_xCurrentRotation, _zCurrentRotation);
        }

        private void Update()
        {
            if (Input.GetMouseButton(0) && _abilityRotation && !_pinch)
            {
                Rotation(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
            }

            // Two touches mean a pinch, which blocks rotation apart from the viewport and tween
            // locks; any other touch count lifts only the pinch's block.
            if (Input.touchCount == 2)
            {
                _pinch = true;

                _touchZero = Input.GetTouch(0);
                _touchOne = Input.GetTouch(1);

                // Each touch's position a frame earlier is found by subtracting its deltaPosition.
                // Example: the fingers move from 100 to 110 px apart, so the difference is 10 and
                // Zoom gets -0.05, which narrows the field of view.
                _touchZeroPrevPos = _touchZero.position - _touchZero.deltaPosition;
                _touchOnePrevPos = _touchOne.position - _touchOne.deltaPosition;

                _prevMagnitude = (_touchZeroPrevPos - _touchOnePrevPos).magnitude;
                _currentMagnitude = (_touchZero.position - _touchOne.position).magnitude;

                _differenceMagnitude = _currentMagnitude - _prevMagnitude;

                Zoom(-_differenceMagnitude * _sensitivityTouchZoom);
            }
            else
            {
                _pinch = false;
            }

            // The wheel is applied every frame, pinch or not; with no scrolling the axis is 0, so
            // Zoom(0) lets the smoothed increment die away.
            Zoom(-Input.GetAxis("Mouse ScrollWheel") * _mouseScrollWheelSensitivity);
        }

        /// <summary>
        /// Rotation stays off for the whole move, and the closure sets it back to abilityRotation
        /// only after the coroutine finishes.
        /// </summary>
        public void StartMovingSequence(Transform endTransform, float fieldOfView, float time = 2f, bool abilityRotation = true)
        {
            SetAbilityRotation(false);

            Action action = () => { SetAbilityRotation(abilityRotation); };

            // Stopping an earlier move keeps its finish callback from later setting a stale
            // rotation flag.
            KillCoroutine(ref _moveCoroutine);
            _moveCoroutine = StartCoroutine(MoveToRotateCoroutine(endTransform, fieldOfView, time, action));
        }

        private void KillCoroutine(ref Coroutine coroutine)
        {
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
                coroutine = null;
            }
        }

        /// <summary>
        /// The target is the world eulerAngles of the given Transform. The field-of-view tween has
        /// the same duration but is not awaited.
        /// </summary>
        private IEnumerator MoveToRotateCoroutine(Transform eulerAngles, float fieldOfView, float time, Action onFinish = null)
        {
            // The tweens of an earlier move are killed, so they don't run alongside the new ones.
            transform.DOKill();
            _camera.DOKill();
            var tweenRotate = transform.DORotate(eulerAngles.eulerAngles, time);
            _camera.DOFieldOfView(fieldOfView, time);

            yield return tweenRotate.WaitForCompletion();

            onFinish?.Invoke();
        }

        public void SetStartRotateCameraForMouse(Transform endTransform)
        {
            // The target's local rotation becomes the base. Targets and current angles go back to
            // 0 so the next drag starts from that base, not from old offsets.
            _startRotation = endTransform.localRotation;

            _xRotation = 0;
            _xCurrentRotation = 0;
            _yRotation = 0;
            _yCurrentRotation = 0;
        }

        private void Zoom(float incrementZoom)
        {
            // The raw increment is applied and clamped, then a SmoothDamp-eased copy of it is
            // added after the clamp. That copy trails the input and gives inertia after scrolling
            // stops. Example: a wheel axis of 0.1 times 20 gives +2 degrees.
            _camera.fieldOfView = Mathf.Clamp(_camera.fieldOfView + incrementZoom, MIN_CAMERA_FIELD_OF_VIEW, MAX_CAMERA_FIELD_OF_VIEW);

            _currentIncrementZoom = Mathf.SmoothDamp(_currentIncrementZoom, incrementZoom, ref _currentZoomVelocity, _smoothnessTimeZoom);
            _camera.fieldOfView += _currentIncrementZoom;
        }
    }
}
