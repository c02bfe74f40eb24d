/*
 * Feeds a GestureDetector from either the first touch or the mouse, turning per-frame input
 * polling into Began, Moved and Ended events. Update decides which source is active and whether
 * this frame starts, moves or ends a press, and the onTouch helpers build TouchEvents stamped with
 * time since level load plus the main camera's position. Nothing runs until Init has been called
 * and input has been enabled.
 */
using UnityEngine;

namespace RALNEZO
{
    public class TouchAndMouse : MonoBehaviour
    {

        private bool isTouched;
        private KeyCode touchStartKey;
        private Vector3 touchScreenPosition = Vector3.zero;

        private bool isInitialized = false;
        private Camera mainCamera;

        private GestureDetector detector;

        /// <summary>
        /// Static, so enabling or disabling input through any instance affects all of them.
        /// </summary>
        private static bool isEnabled = false;

        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
        }

        public void Init(IGestureListener gestureHandler, IPinchGestureListener pinchGestureListener)
        {
            isInitialized = true;
            mainCamera = Camera.main;

            detector = new GestureDetector(GUIUtils.countScale(Screen.width, Screen.height), gestureHandler);
        }

        public void EnableInput()
        {
            isEnabled = true;
        }

        public void DisableInput()
        {
            isEnabled = false;
            // Clearing isTouched means a press held while disabling never delivers an Ended event
            // later.
            Cancel();
        }

        public void Cancel()
        {
            isTouched = false;

            if (detector != null)
            {
                detector.cancel();
            }
        }

        void Update()
        {
            if (!isInitialized || !isEnabled)
            {
                return;
            }

            // Touch input wins over the mouse, and only the first touch is read.
            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);

                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    onTouchEnd(touch.position);
                    touchScreenPosition = Vector3.zero;
                }
                else
                {
                    if (isTouched)
                    {
                        if (!touch.position.Equals(touchScreenPosition))
                        {
                            onTouchMove(touch.position);
                        }
                    }
                    else
                    {
                        // Touches report as Mouse0 so the detector sees one key for both sources.
                        onTouchStart(touch.position, KeyCode.Mouse0);
                    }

                    touchScreenPosition = touch.position;
                }
            }
            else if (Input.GetKey(KeyCode.Mouse0) || Input.GetKey(KeyCode.Mouse1))
            {
                // With both buttons held, Mouse0 is taken.
                KeyCode downKey = Input.GetKey(KeyCode.Mouse0) ? KeyCode.Mouse0 : KeyCode.Mouse1;

                if (isTouched)
                {
                    if (!Input.mousePosition.Equals(touchScreenPosition))
                    {
                        onTouchMove(Input.mousePosition);
                    }
                }
                else
                {
                    onTouchStart(Input.mousePosition, downKey);
                }

                touchScreenPosition = Input.mousePosition;
            }
            else if (isTouched)
            {
                // The mouse has no release event here: the press ends on the first frame with
                // neither button held, at the last recorded position.
                onTouchEnd(touchScreenPosition);
                touchScreenPosition = Vector3.zero;
            }
        }

        private void onTouchStart(Vector3 positionOnScreen, KeyCode keyCode)
        {
            // A press starting over a UI element is ignored, leaving isTouched false; since Update
            // calls this again on each held frame, the press starts once the pointer leaves the
            // UI.
            if (UnityEngine.EventSystems.EventSystem.current != null && UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
                return;
            isTouched = true;
            touchStartKey = keyCode;

            if (detector != null)
            {
                // Needs the camera cached by Init; its position, not the touch, drives the
                // detector's fling velocity.
                detector.update(new TouchEvent(positionOnScreen, touchStartKey, UnityEngine.TouchPhase.Began, Time.timeSinceLevelLoad), mainCamera.transform.position);
            }
        }

        private void onTouchMove(Vector3 positionOnScreen)
        {
            if (isTouched && detector != null)
            {
                detector.update(new TouchEvent(positionOnScreen, touchStartKey, UnityEngine.TouchPhase.Moved, Time.timeSinceLevelLoad), mainCamera.transform.position);
            }
        }

        private void onTouchEnd(Vector3 positionOnScreen)
        {
            if (isTouched && detector != null)
            {
                detector.update(new TouchEvent(positionOnScreen, touchStartKey, UnityEngine.TouchPhase.Ended, Time.timeSinceLevelLoad), mainCamera.transform.position);
            }

            // Cleared even when no event was sent, so the next frame with input starts a fresh
            // press.
            isTouched = false;
        }

        public bool uiCollisionTest()
        {
            return UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject();
        }
    }
}
