/*
 * Drives an orthographic 2D camera over the tile map. Each LateUpdate sizes this camera and the
 * "Outline Camera" so a world unit spans 32 pixels times a multiplier of 1 or 2. It then builds
 * the target NewPos from a followed object, or else from edge scrolling and the
 * Horizontal/Vertical axes, and clamps it so the view stays on the map. It eases toward NewPos
 * when MoveSmoothly is set and snaps to the 1/32-unit grid. Lock/Unlock and the follow setters
 * switch input and tracking.
 */
using Assets.Scripts.Map;
using UnityEngine;

namespace Assets.Scripts
{
    public class CameraControl : MonoBehaviour
    {
        private Camera _mainCam;

        /// <summary>
        /// Pixels per world unit at multiplier 1; snapToPixel and UpdateOrthoSize both use it.
        /// </summary>
        private const float PPU = 32f;
        public bool InputLocked = false;
        public bool MouseLocked = false;
        public bool KeyboardLocked = false;
        private const float MoveSpeed = 20.0f;
        private const float MoveSmooth = 10.0f;
        /// <summary>
        /// Edge scrolling starts when the mouse is within 10 pixels of a screen edge.
        /// </summary>
        private const float MouseEdgeBorder = 10f;
        private bool _lock;

        public Vector3 NewPos;
        public bool MoveSmoothly;

        private float _size;
        private float _width;
        private float _height;

        private Vector3 _initialPos;
        private Vector3 _initialMiddlePos;

        public Light Light;

        private GameObject _followingObject;

        /// <summary>
        /// Zoom factor of 1 or 2, set by CalculateMultiplier from the screen width.
        /// </summary>
        private int _multiplier = 3;

        private bool _gameFocus = true;

        public void Awake()
        {
            this.gameObject.name = "Main Camera";


            this.NewPos = this.transform.position;
            _mainCam = this.GetComponent<Camera>();
            // Starting values only; LateUpdate recomputes _size, _width and _height every frame
            // from the screen size.
            _size = _mainCam.orthographicSize*2;
            _width = _size*Screen.width/Screen.height;
            _height = _size;
            this._lock = false;
            this.Light = gameObject.AddComponent<Light>();
            this.Light.renderMode = LightRenderMode.ForceVertex;
            this.Light.type = LightType.Point;
            this.Light.intensity = 0.5f;

            this.CalculateMultiplier();
        }

        public void CalculateMultiplier()
        {
            // Integer division truncates before rounding: 1920/32/18 = 3, which is clamped to 2;
            // 1280 gives 2; 800 gives 25/18 = 1.
            this._multiplier = Mathf.RoundToInt(Screen.width / 32 / 18 );
            this._multiplier = Mathf.Clamp(this._multiplier, 1, 2);
                
        }

        public void Lock()
        {
            this.InputLocked = true;
        }

        public void Unlock()
        {
            this.InputLocked = false;
        }

        public float GetWidth()
        {
            return this._width;
        }

        public float GetHeight()
        {
            return this._height;
        }

        public float GetViewHeight()
        {
            // Once LateUpdate has run, Screen.height / _size is 2*PPU = 64, so this removes about
            // 195/64 ≈ 3.05 units from the height.
            return this._height - 195 / (Screen.height / this._size);
        }

        public float GetSize()
        {
            return this._size;
        }

        public int GetMultiplier()
        {
            return this._multiplier;
        }

        public void UpdateOrthoSize()
        {
            int height = Screen.height;

            // For a 1080-pixel screen: 1080/32/2 = 16.875, halved at multiplier 2 to 8.4375, so
            // each unit spans 64 pixels.
            float orthoSize = height / PPU / 2;
            orthoSize /= this._multiplier;
            this._mainCam.orthographicSize = orthoSize;
            // Keeps both cameras at the same zoom; a GameObject named "Outline Camera" with a
            // Camera component must exist, or this throws.
            GameObject.Find("Outline Camera").GetComponent<Camera>().orthographicSize = orthoSize;
            // Cancels the division above, so _size is always height/PPU/2; _width/_multiplier and
            // _height/_multiplier then equal the view's half-width and half-height.
            this._size = this._mainCam.orthographicSize * this._multiplier;
        }

        private Vector3 snapToPixel()
        {
            // Rounds to the 1/32-unit grid; for example, x = 10.47 gives 335.04, which rounds to
            // 335, so x becomes 10.46875.
            float fX = Mathf.Round(PPU * this.transform.position.x);
            float fY = Mathf.Round(PPU * this.transform.position.y);

            return new Vector3(fX/PPU, fY/PPU, this.transform.position.z);
        }

        public void LateUpdate()
        {
            // Sizes are refreshed every frame before clamping, so a resized window takes effect at
            // once.
            this.UpdateOrthoSize();
            this._width = this._size * Screen.width / Screen.height;
            this._height = this._size;

            /*
             *      MOVEMENT
             *  
             */

            if (!Application.isEditor && !InputLocked)
            {
                // Edge scrolling runs only in a built player, not in the editor; any edge push
                // stops following.
                if (Input.mousePosition.x > Screen.width - MouseEdgeBorder)
                {
                    this.NewPos.x += MoveSpeed * Time.deltaTime;
                    this.ResetGameObject();
                }
                else if (Input.mousePosition.x < MouseEdgeBorder)
                {
                    this.NewPos.x -= MoveSpeed * Time.deltaTime;
                    this.ResetGameObject();
                }
                if (Input.mousePosition.y > Screen.height - MouseEdgeBorder)
                {
                    this.NewPos.y += MoveSpeed * Time.deltaTime;
                    this.ResetGameObject();
                }
                else if (Input.mousePosition.y < MouseEdgeBorder)
                {
                    this.NewPos.y -= MoveSpeed * Time.deltaTime;
                    this.ResetGameObject();
                }
            }
            
            float IgnorePosition = 195 / (Screen.height / this._size);
            IgnorePosition -= IgnorePosition/this._multiplier;


            if (!this.InputLocked)
            {
                // Any axis input stops following.
                if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0)
                {
                    this.ResetGameObject();
                }
            }

            if (this._followingObject != null)
            {
                // A followed object overrides all manual movement; only x and y are copied, so the
                // camera keeps its z.
                this.NewPos.x = this._followingObject.transform.position.x;
                this.NewPos.y = this._followingObject.transform.position.y;
            }
            else
            {
                if (!InputLocked)
                {
                    this.NewPos.x += Input.GetAxis("Horizontal")*MoveSpeed*Time.deltaTime;
                    this.NewPos.y += Input.GetAxis("Vertical") * MoveSpeed * Time.deltaTime;

                    // The bounds are half the view size, so the visible area stays inside columns
                    // 0 to Columns.
                    this.NewPos.x = Mathf.Clamp(this.NewPos.x, this._width/this._multiplier,
                                                    Map.Map.Instance.Columns  - this._width/this._multiplier);

                    // The lower bound sits 6/_multiplier units lower (integer division: 6 at 1x, 3
                    // at 2x), so the view can extend that far below row 0.
                    this.NewPos.y = Mathf.Clamp(this.NewPos.y, 
                                                    this._height / this._multiplier - 6 / this._multiplier,
                                                    Map.Map.Instance.Rows  - this._height/this._multiplier);
                }
            }

            // Clamps again so a followed object near the map edge cannot pull the view past it.
            this.NewPos = this.Restrain(this.NewPos);

            if (MoveSmoothly)
            {
                // Each frame closes Time.deltaTime*10 of the gap, for example about 1/6 at 60 fps,
                // which gives an ease-out toward NewPos.
                this.transform.position = Vector3.Lerp(this.transform.position, this.NewPos,
                    Time.deltaTime*MoveSmooth);
            }

            this.transform.position = snapToPixel();
            // Snapping can push the position a fraction past a bound, so it is clamped once more.
            this.transform.position = this.Restrain(this.transform.position);
        }

        public Vector3 Restrain(Vector3 position)
        {
            // Uses the same bounds as the clamps in LateUpdate and keeps the camera's current z.
            int multiplierExtraY = 6 / this._multiplier;
            return new Vector3(Mathf.Clamp(position.x, this._width / this._multiplier,
                                                    Map.Map.Instance.Columns - this._width / this._multiplier),
                               Mathf.Clamp(position.y,
                                                    this._height / this._multiplier - multiplierExtraY,
                                                    Map.Map.Instance.Rows - this._height / this._multiplier),
                                                    this.transform.position.z);

        }

        public void SetFollowingObject(GameObject followGameObject)
        {
            this._followingObject = followGameObject;
        }

        public void ResetGameObject()
        {
            this._followingObject = null;
        }

        public void SetOnPosition(Vector3 position)
        {
            // Jumps to a point and drops any followed object, so following cannot move the camera
            // away again.
            this.NewPos = new Vector3(position.x, position.y, this.transform.position.z);
            this.ResetGameObject();
        }
    }
}
