/*
 * Holds an accordion group's settings: whether it switches instantly or by tween, and how long the
 * transition lasts. Unity adds the required layout group, size fitter and toggle group, and the
 * two properties simply wrap the serialized fields.
 */
namespace UnityEngine.UI.Extensions
{
    [RequireComponent(typeof(VerticalLayoutGroup), typeof(ContentSizeFitter), typeof(ToggleGroup))]
    [AddComponentMenu("UI/Extensions/Accordion/Accordion Group")]
    public class Accordion : MonoBehaviour
    {
        public enum Transition
        {
            Instant,
            Tween
        }

        [SerializeField]
        private Transition m_Transition;

        [SerializeField]
        private float m_TransitionDuration = 0.3f;

        /// <summary>
        /// Transition state.
        /// </summary>
        public Transition transition { get { return m_Transition; } set { m_Transition = value; } }

        /// <summary>
        /// Transition duration.
        /// </summary>
        public float transitionDuration { get { return m_TransitionDuration; } set { m_TransitionDuration = value; } }
    }
}
