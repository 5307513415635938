/*
 * Flies a creature sprite from its world position to its epoch's icon in the epoch list, scaling
 * it by a curve, then hides it. Show converts both ends into positions measured from the canvas
 * centre and starts the move; Update advances the move each frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    public class LastMonsterAnimation : MonoBehaviour
    {
        [SerializeField] RectTransform moveObject;
        [SerializeField] Image monsterImage;

        [SerializeField] RectTransform CanvasRect;
        [SerializeField] AnimationCurve scaleCurve;

        Vector3 to;
        Vector3 from;

        bool move;
        float moveT;

        private void Awake()
        {
            monsterImage.gameObject.SetActive(false);
        }

        public void Show(int creatureId, Vector3 worldPosition)
        {
            Canvas canvas = GetComponentInParent<Canvas>();
            EpochData epoch = Core.GameData.Epochs.GetByCreatureId(creatureId);
            to = Core.UI.game.epochsList.GetItem(epoch.id).epochIconImage.transform.position;
            // Divides the icon's screen position by the canvas scale factor and subtracts half the
            // canvas size to get an offset from the centre. For example, x 540 at scale 1 on a
            // 1080-wide canvas gives 0.
            to = new Vector3(to.x/canvas.scaleFactor - CanvasRect.sizeDelta.x * 0.5f, 
                to.y / canvas.scaleFactor - CanvasRect.sizeDelta.y * 0.5f, 0);

            // Viewport coordinates run from 0 to 1, so 0.5 maps to the canvas centre, 0.
            Vector2 screenPoint = Camera.main.WorldToViewportPoint(worldPosition);
            from = new Vector2(screenPoint.x * CanvasRect.sizeDelta.x - CanvasRect.sizeDelta.x * 0.5f,
                screenPoint.y * CanvasRect.sizeDelta.y - CanvasRect.sizeDelta.y * 0.5f);
            moveT = 0;
            move = true;

            monsterImage.sprite = Core.GameData.Creatures.Get(creatureId).CreatureSprite;
            monsterImage.gameObject.SetActive(true);
        }

        private void Update()
        {
            if (move)
            {
                // Advancing 1.25 per second makes the trip last 0.8 seconds. The scale curve is
                // sampled with the same moveT.
                moveT += Time.deltaTime * 1.25f;
                Vector3 pos = Vector3.Lerp(from, to, moveT);
                moveObject.anchoredPosition = pos;
                moveObject.localScale = Vector3.one * scaleCurve.Evaluate(moveT);
                if (moveT >= 1)
                {
                    move = false;
                    monsterImage.gameObject.SetActive(false);
                }
            }
        }
    }
}
