/*
 * Calls an action after a delay counted with Time.deltaTime, for a set number of loops, then
 * deactivates its game object.
 */
using UnityEngine;

internal class DeferredTestComponent : MonoBehaviour {
    private double counter;
    private int loops;
    private System.Action callAction;
    private float time;

    /// <summary>
    /// Init resets the elapsed counter and reactivates the object, so a component can be reused.
    /// </summary>
    public void Init(System.Action _call, float _time=3, int _loops=1) {
        counter = 0;
        time = _time;
        callAction = _call;
        loops = _loops;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Reuses the first such component under the loader, including inactive ones, or adds a child.
    /// The delay is Random.value seconds, between 0 and 1, with a single loop.
    /// </summary>
    public static void InitTextureLoadingTest(TextureLoaderMediator textureLoader, System.Action _call) {
        DeferredTestComponent component = null;
        var otherComponents = textureLoader.gameObject.GetComponentsInChildren<DeferredTestComponent>(true);
        if(otherComponents.Length > 0) {
            component = otherComponents[0];
        }

        if(component == null) {
            component = NGUITools.AddChild<DeferredTestComponent>(textureLoader.gameObject);
        }
        
        component.Init(_call, Random.value, 1);
    }

    public void Update() {
        if(callAction == null) return;

        counter += Time.deltaTime;
        if(time > counter) return;
        // A loops value of -1 never fires. A value of 0 fires on every frame after the delay,
        // because the countdown below only runs for positive values.
        if(loops == -1) return;
        callAction();
        
        // The counter is not reset after firing, so the remaining loops fire on consecutive
        // frames.
        if(loops > 0) {
            loops -= 1;
            if(loops == 0) {
                gameObject.SetActive(false);
            }
        }
    }
}
