using UnityEngine;


/// <summary>
/// Decorator for GuiManager to handling dialogs and prevent multi creation the same dialog
/// </summary>
public class GuiDropDownManager : ServiceBaseMonoBehaviour, IViewService, IGuiDropDownManager
{
    /// <summary>
    /// This is only updated when a view is actually created. It starts at 0, which is also the
    /// default sourceId.
    /// </summary>
    private int _storedSourceId;

    /// <summary>
    /// Пытается создать вью заданного типа, если вью данного типа ещё не существует. Предназначен для использования для создания единственных ыдропдаунов в игре.
    /// </summary>
    /// <typeparam name="T">Тип создаваемого Вью.</typeparam>
    /// <param name="parent">Место хранения в иерархии.</param>
    /// <param name="prefab">Префаб создаваемого вью, если не указан будет использован префаб по умолчанию для данного типа.</param>
    /// <param name="viewModel">Вью-Модель со данными для вью.</param>
    /// <param name="forceCreate">Принудительное создание вью даже если данное вью уже существует.</param>
    /// <param name="sourceId">Идентификатор, по которому можно определить, что открытый вью-диалог связан с определённым объектом. Например, если есть два иконки, по клику на которые необходимо показывать один и тот же диалог, то можно передать идентификатор иконки и по идентификатору их различать.</param>
    /// <returns>Созданный или существующий вью или NULL. NULL будет возвращён если вью уже был создан ранее и передан флаг forceCreate = false или переданный тип не является вью типа ViewType.DropDownDialog.</returns>
    public T TryCreateView<T>(GameObject parent = null, GameObject prefab = null, IViewModel viewModel = null, bool forceCreate = false, int sourceId = 0) where T : ViewBase
    {
        var viewTypeToCreate = typeof(T);
        var viewType = Use<IGuiManager>().GetViewTypeByView(viewTypeToCreate);

        if (viewType != ViewType.DropDownDialog)
        {
            DebugLogs.D.LogError("UI", "can't create view with type other than ViewType.DropDownDialog using TryCreateView()");
            return null;
        }

        // An open drop-down is always closed, even when no new one gets created.
        var curView = Use<IGuiManager>().Dialog.Current;
        if (curView != null && curView.ViewType == ViewType.DropDownDialog)
        {
            curView.Close();
            // A repeat request for the same type and source acts as a toggle: the close above
            // stands and nothing reopens. Callers that omit sourceId all share 0 and toggle each
            // other.
            if (!forceCreate && _storedSourceId == sourceId && viewTypeToCreate == curView.GetType())
            {
                return null;
            }
        }

        _storedSourceId = sourceId;
        return Use<IGuiManager>().CreateView(viewTypeToCreate, parent, prefab, viewModel) as T;
    }
}
