/// <summary>
/// Loading dialog that exposes just Close.
/// </summary>
public interface ILoadingDialog
{
	void Close();
}
