/*
 * Name, description, icon id, info type and info definition for info displays.
 */
using Assets.Scripts.Gui.Dialog;

public interface IObjectDefinitionDescription
{
	string Name { get; }

	string Description { get; }

	string IconId { get; }

	InfoType InfoType { get; }

	IBaseDefinition InfoDefinition { get; }
}
