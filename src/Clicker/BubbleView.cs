/*
 * A pooled, tappable bubble that travels to a spot on screen and opens into a new creature when
 * pressed. StartMovingTo picks the mode: in epoch 1 the bubble glides from where it is to the
 * target, and Update then steps a small state machine through the start clip into the idle loop.
 * In any other epoch it jumps straight to the target and idles. A press spawns the open particles,
 * asks the game controller for a creature at the bubble's position and returns the bubble to the
 * pool through RemoveView.
 */
using UnityEngine;

namespace Clicker
{
	public class BubbleView : EntityView 
	{
        private float moveTime = 1f;
        private float moveSpeed = 10f;

        private float moveLerp;
        private Vector3 startPosition;
        private Vector3 targetPosition;

        private float startAnimationTimer;

        /// <summary>
        /// 0 = moving, 1 = start clip playing, 2 = switch to idle, 3 = idling; Update only advances
        /// it once moveLerp has reached 1.
        /// </summary>
        private int state;

        private Animation anim;

        protected override void Awake()
        {
            base.Awake();

            anim = GetComponent<Animation>();
        }

        protected override void mouseDown(int touchId)
        {
            base.mouseDown(touchId);

            spawnParticles();

            GameManager.gameController.AddCreatureFromBubble(t.position);
            RemoveView();

            // Only tutorial steps 2 and 4 are tied to opening a bubble; each one reports its step
            // and moves on to the next.
            if (GameManager.tutorialState == 2 || GameManager.tutorialState == 4)
            {
                Core.Analytics.SendTutorialEvent(GameManager.tutorialState);
                GameManager.tutorialState++;
            }

            Core.Audio.PlayUI(AudioManager.UISoundType.BubbleOpen);
        }

        private void spawnParticles()
        {
            var psName = Core.GameSettings.bubbleOpenParticlePrefab.name;
            var psObj = Core.GetFromPool(psName);
            psObj.transform.position = t.position;
            var ps = psObj.GetComponent<ParticleSystem>();
            ps.Play();

            Core.WaitBefore(2f, () =>
            {
                Core.ReturnToPool(psObj);
            });
        }

        public void StartMovingTo(Vector3 position)
		{
            if (GameManager.gameView.selectedEpochId == 1)
            {
                startPosition = t.position;
                targetPosition = position;
                moveLerp = 0f;

                startAnimationTimer = -1f;
                state = 0;

                if (anim.isPlaying)
                {
                    anim.Stop();
                }
            }
            else
            {
                if (anim.isPlaying)
                {
                    anim.Stop();
                }

                startPosition = targetPosition = position;
                t.position = position;
                moveLerp = 0f;

                state = 3;
                anim.Play("BubbleIdle");
            }
        }

		protected override void Update()
		{
            base.Update();

            // moveTime is a rate per second, so with 1 the trip takes one second whatever the
            // distance; in the snap branch start and target are equal, so the lerp changes
            // nothing.
            moveLerp = Mathf.Clamp01(moveLerp + Time.deltaTime * moveTime);
            t.position = Vector3.Lerp(startPosition, targetPosition, moveLerp);

            if (moveLerp >= 1f)
            {
                if (state == 0)
                {
                    anim.Play("BubbleStart");
                    startAnimationTimer = 2f / 3f;
                    state = 1;
                }
                else if (state == 1)
                {
                    startAnimationTimer -= Time.deltaTime;
                    if (startAnimationTimer < 0f)
                    {
                        state = 2;
                    }
                }
                else if (state == 2)
                {
                    anim.Play("BubbleIdle");
                    state = 3;
                }
            }
		}

		public void RemoveView()
		{
            Core.ReturnToPool(gameObject);
            GameManager.gameView.RemoveBubbleView(this);
		}
	}
}
