/*
 * Finds claw events among the active hidden event models for pack cards. ActiveClawModel returns
 * the first one active at the current time, or null. AnyClawModel returns the first one regardless
 * of time.
 */
using System.Linq;

public class PackMediatorBaseViewModel : ViewModelBase
{
    public PackMediatorBaseViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
    {}

    public ClawEventModel ActiveClawModel
    {
        get
        {
            var edms = Use<IActiveEventsHolder>().ActiveHiddenModels;
            // The time is fetched again for each candidate checked.
            return edms.OfType<ClawEventModel>().FirstOrDefault(x => x.IsActive(Use<ITimeProvider>().GetTime()));
        }
    }

    public ClawEventModel AnyClawModel
    {
        get
        {
            return Use<IActiveEventsHolder>().ActiveHiddenModels.OfType<ClawEventModel>().FirstOrDefault();
        }
    }
}
