/*
 * Editor hardware service where wake lock calls do nothing and copying puts the configured
 * UserHybridId, not info, on the clipboard through a TextEditor.
 */
using UnityEngine;

public class HardwareInfoEditor : HardwareInfoBase
{
	public HardwareInfoEditor()
	{
	}

	public override void WakeLock()
	{
	}

	public override void WakeUnlock()
	{
	}

	public override void CopyToClipboard(string info)
	{
		TextEditor te = new TextEditor();
		te.content = new GUIContent(this.Use<IConfig>().UserHybridId);
		te.SelectAll();
		te.Copy();
	}
}
