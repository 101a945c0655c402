/*
 * Animates an egg icon on the GUI camera from the breeding cave toward the dragon's nursery, or
 * toward a fixed screen point when no nursery view exists. Start requires "texture" and "item_id"
 * entries in an EffectParameters component and maps the cave position into GUI-camera space. Each
 * Update either advances a world position and projects it, or moves directly in GUI space, and
 * destroys the object on arrival. OnDispose blinks the map button unless the nursery path was
 * taken.
 */
using Assets.Scripts.GameData.ViewModels;
using UnityEngine;

public class EggFlyEffectMediator : ViewBaseForViewModel<EffFlyEffectViewModel>
{
    [SerializeField]
    private new Animation Animation;
    [SerializeField]
    private GameObject Offset;
    [SerializeField] 
    private UITexture EggTexture;

    private bool _toNursery;
    private int dragonId;
    private Vector2 _mapButtonLocation;
    private Vector3 currentPosition = Vector3.zero;
    private Vector2 screenCurrentPosition;
    private Vector3 startPosition;
    private Vector2 screenStartPosition;

    private void Start()
    {
        EffectParameters parameters = GetComponent<EffectParameters>();
        EggTexture.mainTexture = (Texture) parameters.Values["texture"];
        dragonId = (int) parameters.Values["item_id"];

        Vector3? position = ViewModel.GetBreedingCavePosition();
        if (!position.HasValue)
        {
            Destroy(gameObject);
            return;
        }

        if (Camera.main == null ||
            GuiManager.Camera == null)
        {
            return;
        }

        transform.parent = GuiManager.Camera.transform;
        transform.localScale = Vector3.one;
        _mapButtonLocation = new Vector2(100F, 100F);
        _toNursery = false;
        startPosition = position.Value;
        currentPosition = position.Value;
        screenStartPosition = GetScreenPosition(startPosition);
        screenCurrentPosition = GetScreenPosition(currentPosition);
    }

    private Vector2 GetScreenPosition(Vector3 target)
    {
        // Projects the world point to screen pixels through the main camera, then back out through
        // the GUI camera; the Vector2 return drops z.
        return GuiManager.Camera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(target));
    }

    private Vector3? GetNurseryPosition()
    {
        NurseryMapObjectView nursery = ViewModel.GetCurrentNurseryView(dragonId);
        if (nursery == null)
        {
            return null;
        }

        Vector3? position = nursery.GetEffectPointPosition();
        if (!position.HasValue)
        {
            // Falls back to the view center when there is no effect point, so null means only that
            // no nursery view exists.
            position = nursery.CalcViewCenter();
        }

        return position;
    }

    public override ViewType ViewType
    {
        get { return ViewType.Effect; }
    }

    public override void Update()
    {
        base.Update();
        
        if (Camera.main == null)
        {
            return;
        }

        Vector3? nursery = GetNurseryPosition();
        if (nursery.HasValue)
        {
            // fly to nursery pos
            _toNursery = true;
            // Moves 20 world units per second; MoveTowards never overshoots, so the equality check
            // below is eventually reached.
            currentPosition = Vector3.MoveTowards(currentPosition, nursery.Value, 20f * Time.deltaTime);

            bool pointOnScreen = PointOnScreen(currentPosition);
            if (pointOnScreen)
            {
                transform.position = GetScreenPosition(currentPosition);
                transform.localScale = CalculateScale(startPosition, currentPosition, nursery.Value);
            }

            // While the point is off screen, the texture is hidden and the transform keeps its
            // last placement, but currentPosition still advances.
            EggTexture.enabled = pointOnScreen;
            if (currentPosition == nursery.Value)
            {
                Destroy(gameObject);
            }
            return;
        }

        // fly to map button
        nursery = (Vector3)(Vector2)GuiManager.Camera.ScreenToWorldPoint(_mapButtonLocation);
        // Moves one GUI world unit per second.
        screenCurrentPosition = Vector2.MoveTowards(screenCurrentPosition, nursery.Value, Time.deltaTime);
        transform.position = screenCurrentPosition;
        transform.localScale = CalculateScale(screenStartPosition, screenCurrentPosition, nursery.Value);
        if(screenCurrentPosition == (Vector2)nursery.Value)
        {
            Destroy(gameObject);
        }
    }

    private Vector3 CalculateScale(Vector3 start, Vector3 current, Vector3 target)
    {
        float distance = Vector3.Distance(current, target);
        float maxDistance = Vector3.Distance(start, target);
        // diff goes from 1 at the start to 0 at the target, so the scale shrinks from 1 to 0.5.
        // For example, distance 3 of max 6 gives diff 0.5 and fraction 0.5·0.5 + 0.5 = 0.75.
        float diff = distance/maxDistance;
        float fraction = 0.5f * (1F - diff) + diff;
        var scale = Vector3.one * fraction;

        return scale;
    }

    private bool PointOnScreen(Vector3 worldPos)
    {
        // Viewport coordinates span 0 to 1 across the visible area; exact edges count as off
        // screen, and depth is not checked.
        Vector3 pos = Camera.main.WorldToViewportPoint(worldPos);

        if (pos.x < 1f
            && pos.x > 0f
            && pos.y < 1f
            && pos.y > 0f)
            return true;
        else
        {
            return false;
        }
    }

    protected override void OnDispose()
    {
        if (!_toNursery)
        {
            ViewModel.StartBlinkMapButton();
        }
    }
}
