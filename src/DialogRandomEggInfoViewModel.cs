/*
 * Presents display data taken from a dragon definition that Initialize sets. Every property except
 * Description reads _definition, so those properties only hold meaningful values after Initialize.
 * Initialize then raises change notifications for all five bound properties.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

public class DialogRandomEggInfoViewModel : ViewModelBase
{
    public DialogRandomEggInfoViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
    {
        
    }

    public string IconName
    {
        get { return _definition.IconId; }
    }

    public string DragonName
    {
        get { return _definition.Name; }
    }

    public ObjectDefinition Definition
    {
        get { return _definition; }
    }

    public string Description
    {
        get
        {
            // The text is a fixed localized string and does not depend on the definition.
            return Locale.Instance.GetString("random_egg_dragons_description");
        }
    }

    public string TimeToGrowth
    {
        get
        {
            // Uses the first state's Duration, and a null duration becomes 0. The result is the
            // localized prefix, a space, and the formatted time.
            long duration = _definition.States[0].Duration.GetValueOrDefault();
            return Locale.Instance.GetString("dragon_grow_time") + " " + ToolHelper.StringifyTime(duration);
        }
    }

    public IEnumerable<string> Dragons
    {
        get
        {
            // Returns the dragon keys of the random-egg config entry looked up by this
            // definition's TypeId.
            return this.Use<IDataCenter>().Definitions.RandomEggs.eggs[_definition.TypeId].dragons.Keys;
        }
    }

    public void Initialize(DragonDefinition definition)
    {
        _definition = definition;
        PropertyChanged( () => IconName );
        PropertyChanged(() => DragonName);
        PropertyChanged(() => Description);
        PropertyChanged(() => TimeToGrowth);
        PropertyChanged(() => Dragons);
    }

    public string GetIconUrl()
    {
        return DragonObjectView.GetPreviewId(_definition, true);
    }

    /// <summary>
    /// Builds one child view model per dragon key for the item views the dialog creates.
    /// </summary>
    public IViewModel CreateDraonInfoVM(string dragon)
    {
        var dragonVm = this.CreateChildViewModel<DragonItemInfoViewModel>();
        dragonVm.Initialize(dragon);
        return dragonVm;
    }

    private DragonDefinition _definition;
}
