/*
 * Relays Unity's update callbacks as static events, so code without its own MonoBehaviour can
 * receive per-frame ticks.
 */
using UnityEngine;

public class GlobalEvents : MonoBehaviour {

    /// <summary>
    /// These events are static, so subscribers stay registered across scene loads until they
    /// unsubscribe.
    /// </summary>
    public static event System.Action onUpdate;

    public static event System.Action<float> onUpdateDelta;

    public static event System.Action onLateUpdate;

    public static event System.Action<float> onLateUpdateDelta;

    public static event System.Action onFixedUpdate;

    private void Awake() {
        // Passing the component moves its whole GameObject into the persistent scene.
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Every live instance raises these events, so each extra instance adds one more call per
    /// frame.
    /// </summary>
    private void Update() {
        if (onUpdate != null) {
            onUpdate();
        }
        if (onUpdateDelta != null) {
            onUpdateDelta(Time.deltaTime);
        }
    }

    private void LateUpdate() {
        if (onLateUpdate != null) {
            onLateUpdate();
        }
        if (onLateUpdateDelta != null) {
            onLateUpdateDelta(Time.deltaTime);
        }
    }

    private void FixedUpdate() {
        if (onFixedUpdate != null) {
            onFixedUpdate();
        }
    }

}
