using System.Collections;
using UnityEngine;

namespace RALNEZO
{
    public class EntityView : MonoBehaviour
    {
        private Animator animator;

        /// <summary>
        /// The entity data bound to this view.
        /// </summary>
        public EntityData Data { get; private set; }

        public virtual void Awake()
        {
            animator = GetComponent<Animator>();
        }

        public void BindData(EntityData data)
        {
            Data = data;
            OnDataBinded();
        }

        protected virtual void OnDataBinded()
        {
        }

        public void Destroy()
        {
            UnityEngine.Object.Destroy(gameObject);
        }

        public void PlayAnimation(string state)
        {
            animator.Play(state);
        }

        /// <summary>
        /// Waits at least one frame, then until the state is left or has played to its end.
        /// </summary>
        public IEnumerator WaitForAnimationEnd(string state, int layer)
        {
            do
            {
                yield return null;
            }
            while (animator.GetCurrentAnimatorStateInfo(layer).IsName(state) && animator.GetCurrentAnimatorStateInfo(layer).normalizedTime < 1f);
        }
    }
}
