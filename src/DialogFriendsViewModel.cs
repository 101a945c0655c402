/*
 * Passes the friends dialog's Facebook requests to the IFaceBookHelper service: whether more
 * permissions are needed, login, and the permission request. Each callback takes a reload reason
 * and a success flag.
 */
using Garsatia.Core;
using Garsatia.SocialManagement;
using Guilds.Models;
using Garsatia.Core.Config;
using Garsatia.Gui;

public class DialogFriendsViewModel : ViewModelBase
{

	public DialogFriendsViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
	{
	}

	/// <summary>
	/// True only when the user is logged into Facebook and some permission is not granted.
	/// </summary>
	public bool FBRequerePermissions
	{
		get{ return Use<IFaceBookHelper>().RequereNewPermissions(); }
	}
	public void ConnectFB(System.Action<ReloadResaon, bool> reloadCallback)
	{
		Use<IFaceBookHelper>().Connect(reloadCallback);
	}

	public void FBCheckPermissions(System.Action<ReloadResaon, bool> callback)
	{
		Use<IFaceBookHelper>().CheckPermissions(callback);
	}
}
