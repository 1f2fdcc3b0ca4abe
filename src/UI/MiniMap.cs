/*
 * Draws a minimap into the texture of the sprite on its own Image and lets the player move the
 * camera by clicking or dragging on it. Start clears the texture to black and picks a whole-number
 * scale and centring offsets from the texture and map sizes. Update then repaints every unfogged
 * cell about once per second and moves a translucent camera-view rectangle every frame. AddMarker
 * uses the same cell-to-pixel mapping, and its inverse turns pointer positions back into map
 * coordinates.
 */
using Assets.Scripts.Map;
using Assets.Scripts.Tiles;
using Assets.Scripts.UI;
using Assets.Scripts.Utils;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class MiniMap : MonoBehaviour, IPointerClickHandler, IDragHandler
    {
        private Map.Map _map;
        private Texture2D _texture;
        private int _ratio;
        private int _offsetTop;
        private int _offsetLeft;
        private Node _node;
        private CameraControl _cameraControl;
        private GameObject _cameraView;

        private int _unitWidth;
        private int _unitHeight;

        private float deltaTime;

        /// <summary>
        /// Colour for each terrain type; any tile type missing from this table throws when a cell
        /// of that type is painted.
        /// </summary>
        private Dictionary<TileType, Color32> tileColors = new Dictionary<TileType, Color32>();

        public static MiniMap Instance;
    
        private void Start()
        {
            Instance = this;

            // Map.Map.Instance and Command.Instance with its camera must be set when this Start
            // runs, and calculateOffset needs nonzero map dimensions.
            _map = Map.Map.Instance;
            _texture = GetComponent<Image>().sprite.texture;
            _cameraControl = Command.Instance.Camera.GetComponent<CameraControl>();

            tileColors.Add(TileType.Land, new Color32(84, 71, 54, 255));
            tileColors.Add(TileType.Wall, new Color32(38, 30, 20, 255));
            tileColors.Add(TileType.WallFace, new Color32(40, 30, 20, 255));
            tileColors.Add(TileType.Water, new Color32(8, 64, 120, 255));
            tileColors.Add(TileType.Forest, new Color32(16, 52, 11, 255));
            tileColors.Add(TileType.Dirt, new Color32(108, 64, 00, 255));
            tileColors.Add(TileType.Grass, new Color32(00, 80, 00, 255));
            tileColors.Add(TileType.GrassDark, new Color32(00, 60, 00, 255));
            tileColors.Add(TileType.Stones, new Color32(108, 64, 00, 255));

            // calculateOffset fills _ratio and the offsets that Update, AddMarker and the pointer
            // handlers all rely on.
            blackMap();
            calculateOffset();

            _initCameraView();
        }

        private void _initCameraView()
        {
            _cameraView = Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIImage")) as GameObject;
            _cameraView.name = "CameraView";
            _cameraView.transform.SetParent(transform, false);
            _cameraView.GetComponent<RectTransform>().sizeDelta = new Vector2(1, 1);
            _cameraView.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            _cameraView.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
            _cameraView.GetComponent<RectTransform>().anchorMax = new Vector2(0, 0);
            _cameraView.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);

            _cameraView.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/White");
            _cameraView.GetComponent<Image>().color = new Color32(255, 255, 255, 40);
        }

        public MiniMapMarker AddMarker(Node node)
        {
            // Same projection as projectNode, so the marker lands on the cell's lower-left pixel.
            int x = (int)node.Position.x * _ratio + _offsetLeft;
            int y = (int)node.Position.y * _ratio + _offsetTop;

            GameObject markerObject = Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIImage")) as GameObject;
            markerObject.name = "MiniMapMarker";
            markerObject.transform.SetParent(transform, false);
            markerObject.GetComponent<RectTransform>().sizeDelta = new Vector2(8, 16);
            // Shifting an 8 by 16 marker by half its size, with a bottom-left pivot, centres it on
            // that point.
            markerObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(x - 4, y - 8);
            markerObject.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
            markerObject.GetComponent<RectTransform>().anchorMax = new Vector2(0, 0);
            markerObject.GetComponent<RectTransform>().pivot = new Vector2(0, 0);

            return markerObject.AddComponent<MiniMapMarker>();
        }

        public void OnDrag(PointerEventData eventData)
        {
            _cameraControl.SetOnPosition(_transformToWorldPosition(eventData.position));
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            _cameraControl.SetOnPosition(_transformToWorldPosition(eventData.position));
        }

        private Vector2 _transformToWorldPosition(Vector2 position)
        {
            Vector3[] points = new Vector3[4];
            GetComponent<Image>().rectTransform.GetWorldCorners(points);

            // Corner 0 of GetWorldCorners is the bottom-left one. With ratio 2 and offsetLeft 28,
            // a relative x of 128 gives (128 - 28) / 2 = 50; the float division keeps fractions.
            Vector2 relative = position - new Vector2(points[0].x, points[0].y);

            // Reverses projectNode's mapping (pixel = cell * ratio + offset), ignoring canvas
            // scaling.
            return new Vector2((relative.x - _offsetLeft) / _ratio, (relative.y - _offsetTop) / _ratio);
        }

        public void Update()
        {
            deltaTime += Time.deltaTime;
            // Repaints only after more than one second has accumulated; the camera rectangle still
            // follows every frame.
            if(deltaTime > 1f) { redrawMap(); deltaTime = 0; }

            _updateCameraView();
        }

        private void _updateCameraView()
        {
            // The rectangle is the camera's width and height in map units times _ratio, rounded
            // up. With its centred pivot, the camera position projected like a cell becomes the
            // rectangle's centre.
            _cameraView.GetComponent<RectTransform>().sizeDelta = new Vector2(Mathf.CeilToInt(_cameraControl.GetWidth() * _ratio), Mathf.CeilToInt(_cameraControl.GetHeight() * _ratio));
            _cameraView.GetComponent<RectTransform>().anchoredPosition = new Vector2(_cameraControl.transform.position.x * _ratio + _offsetLeft, _cameraControl.transform.position.y * _ratio + _offsetTop);
        }

        private void blackMap()
        {
            for (int x = 0; x < _texture.width; x++)
            {
                for (int y = 0; y < _texture.height; y++)
                {
                    _texture.SetPixel(x, y, Color.black);
                }
            }
            _texture.Apply();
        }

        private void redrawMap()
        {
            for (int column = 0; column < _map.Columns; column++)
            {
                for (int row = 0; row < _map.Rows; row++)
                {
                    _node = _map.GetNode(column, row);
                    // Fogged cells are skipped, so they keep whatever pixels they had, black from
                    // blackMap until first painted.
                    if (_node.Fog != null && _node.Fog.GetFogType() == FogType.Fog) { continue; }

                    projectNode(_node);
                }
            }
            _texture.Apply();
        }

        private void calculateOffset()
        {
            // Integer division gives whole pixels per cell, and the smaller of the two keeps cells
            // square and the whole map inside the texture. For a 256 by 256 texture and a 100 by
            // 80 map, units are 2 and 3, so _ratio is 2.
            _unitWidth = _texture.width / _map.Columns;
            _unitHeight = _texture.height / _map.Rows;

            if (_unitWidth < _unitHeight)
            {
                _ratio = _unitWidth;
            } else
            {
                _ratio = _unitHeight;
            }

            // Half the unused space on each axis centres the map: (256 - 200) / 2 = 28 and (256 -
            // 160) / 2 = 48 in that example.
            _offsetLeft = (_texture.width - (_ratio * _map.Columns)) / 2;
            _offsetTop = (_texture.height - (_ratio * _map.Rows)) / 2;
        }

        private void projectNode(Node node)
        {
            int _x = (int)node.Position.x * _ratio + _offsetLeft;
            int _y = (int)node.Position.y * _ratio + _offsetTop;

            // The inclusive bounds paint ratio + 1 pixels per side, so each cell also covers the
            // first row and column of its neighbours' squares; cells painted later overwrite
            // those.
            for (int x = _x; x <= _x + _ratio; x++)
            {
                for (int y = _y; y <= _y + _ratio; y++)
                {
                    if (node.Fog != null && node.Fog.GetFogType() == FogType.Fog) { continue; }
                    // Precedence: a selectable entity is green when owned by the active player and
                    // red otherwise; next, an entity with a Tile uses that tile's colour; only
                    // then is the node's own tile used.
                    if (node.GameEntity != null)
                    {
                        if (node.GameEntity.GetComponent<Selectable>() != null)
                        {
                            if (node.GameEntity.GetComponent<Selectable>().Player == Command.Instance.ActivePlayer)
                            {
                                _texture.SetPixel(x, y, Color.green);
                            }
                            else
                            {
                                _texture.SetPixel(x, y, Color.red);
                            }
                            continue;
                        }
                        
                        if (node.GameEntity.GetComponent<Tile>() != null)
                        {
                            _texture.SetPixel(x, y, tileColors[node.GameEntity.GetComponent<Tile>().GetTileType()]);
                            continue;
                        }
                    }
                    _texture.SetPixel(x, y, tileColors[node.Tile.GetTileType()]);
                }
            }
        }
    }
}
