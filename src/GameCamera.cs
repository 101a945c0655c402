/*
 * Keeps a handle on the scene's main camera and passes movement requests to the camera plane
 * mover. OnContainerSet subscribes to scene loads and also runs the handler at once, so an already
 * loaded camera is picked up. Each load re-reads Camera.main, disables its ArcMover and makes sure
 * a disabled CollisionDisabler is attached.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.SceneManagement;

[CreateMonoObject("CameraMovers")]
public class GameCamera : ServiceBaseMonoBehaviour, IGameCamera, IViewService
{
    public UnityEngine.Camera Camera { get; private set; }

    public CollisionDisabler CameraCollisionDisabler { get; private set; }

    public ArcMover CameraArcMover { get; private set; }

    private ICameraPlaneMover cameraPlaneMover
    {
        get
        {
            return Use<ICameraPlaneMover>();
        }
    }

    private ICameraSphereMover CameraSphereMover
    {
        get
        {
            return Use<ICameraSphereMover>();
        }
    }

    public GameInput.IInputListener Listener
    {
        get { return Use<GameInput.ICameraInputManager>(); }
    }

    public override void OnContainerSet()
    {
        base.OnContainerSet();
        SceneManager.sceneLoaded += OnSceneWasLoaded;
        // The handler ignores its arguments, so a default Scene is enough.
        OnSceneWasLoaded(new UnityEngine.SceneManagement.Scene(),LoadSceneMode.Single);
    }

    protected override void OnDispose()
    {
        SceneManager.sceneLoaded -= OnSceneWasLoaded;
        base.OnDispose();
    }

    void OnSceneWasLoaded(UnityEngine.SceneManagement.Scene scene, LoadSceneMode mode)
    {
        Camera = Camera.main;

        // Without a main camera, the previous mover properties keep their old values.
        if (Camera == null)
            return;

        CameraArcMover = Camera.GetComponent<ArcMover>();
        CameraArcMover.enabled = false;

        CameraCollisionDisabler = Camera.GetComponent<CollisionDisabler>();
        if (CameraCollisionDisabler == null)
            CameraCollisionDisabler = Camera.gameObject.AddComponent<CollisionDisabler>();
        CameraCollisionDisabler.Disable();
    }

    public void MoveTo(Vector3 position)
    {
        cameraPlaneMover.MoveTo(position);
    }

    /// <summary>
    /// Finishes any running camera animation and resets the plane mover before jumping; the MoveTo
    /// overloads pass straight through.
    /// </summary>
    public void LocateTo(Vector3 position)
    {
        Use<ICameraMoverSwitcher>().FinishCameraAnimation();
        cameraPlaneMover.ResetState();
        cameraPlaneMover.LocateTo(position);
    }

    public void MoveTo(Vector3 position, float speed)
    {
        cameraPlaneMover.MoveTo(position, speed);
    }
}
