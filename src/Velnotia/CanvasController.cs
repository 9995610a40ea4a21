using UnityEngine;

namespace Velnotia
{
    /// <summary>
    /// The scene's canvas: builds the canvas controller of its kind (game, tutorial or winter scene)
    /// from the canvas' UILinkSaver and RectTransform and exposes it as Instance.
    /// </summary>
    [RequireComponent(typeof(UILinkSaver))]
    public class CanvasController : MonoBehaviour
    {
        public enum CanvasType
        {
            GAME,
            TUTORIAL,
            WINTERFELL
        }

        public static ICanvasController Instance { get; private set; }

        public CanvasType canvasType;

        private void Awake()
        {
            var linkSaver = GetComponent<UILinkSaver>();
            var rectTransform = GetComponent<RectTransform>();

            switch (canvasType)
            {
                case CanvasType.TUTORIAL:
                    Instance = new TutorialCanvasController(linkSaver, rectTransform);
                    break;
                case CanvasType.WINTERFELL:
                    Instance = new WinterfellCanvasController(linkSaver, rectTransform);
                    break;
                default:
                    Instance = new GameCanvasController(linkSaver, rectTransform);
                    break;
            }
        }

        private void OnDestroy()
        {
            Instance = null;
        }
    }
}
