/*
 * A view service that builds dragon element data or string lists from an int filter mask,
 * optionally from existing dragons or a data center, and names element types.
 */
using System.Collections.Generic;



using Scripts.Gui.Dialog.Wrappers;

namespace Scripts.Common.Helpers
{
	public interface IDragonFiltrationHelper : IViewService, IServiceBase
	{
		List<IDragonElementData> GetDragonDatasListFromDefinitions( int filterMask );
		
		List<string> GetDragonsFilteredList(IDataCenter dataCenter, int filterMask, bool fromExistingDragons);
		
		string GetElementName(int elementType);

		List<IDragonElementData> GetFilteredDragonDatasList
		(
			int filterMask,
			bool isBattleDragons = false,
			IDragonSelectionFilter availabilityFilter = null);
	}
}
