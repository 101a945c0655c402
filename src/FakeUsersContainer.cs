/*
 * A persistent service that lets a user pick a fake user id through an immediate-mode GUI and
 * reload the app as that id. It subscribes to the GUI drawing service once its container is set,
 * which causes OnGui to be called. The enable toggle and the active link id gate IsEnabled.
 * Friends lists every other configured fake user.
 */
using System.Collections.Generic;
using System.Linq;
using Garsatia.SocialManagement;
using UnityEngine;

[CreateMonoObject("FakeUsersContainer", true)]
[InstantiateAtRegister]
	public class FakeUsersContainer : ServiceBaseMonoBehaviour, IFakeUserContainer, IGuiDrawer
	{
		public const string ContainerName = "FakeUsersContainer";
        public const int ShortSocialIdLength = 3;

        public string ServerUrl;

        [SerializeField]
	    private List<FakeUserEntry> _fakeUsers = new List<FakeUserEntry>();

        public List<FakeUserEntry> FakeUsers
	    {
            get { return _fakeUsers; }
	    }

        public List<string> Friends
        {
            get
            {
                // Except also removes duplicate link ids, because it returns a set difference.
                return FakeUsers.Select(a => a.LinkId).Except(new []{ActiveLinkId}).ToList();
            }
        }

        private string _input = string.Empty;
	    private bool _isEnabled;

	    public string ActiveLinkId  { get; set; }

        public bool IsEnabled
        {
            // Reports enabled only when the toggle is on and an active id has been chosen.
            get { return _isEnabled && ActiveLinkId != null; }
            set { _isEnabled = value; }
        }
        
		private void Awake ()
		{
			IsEnabled = false;
            // Keeps the object alive across scene loads, so the chosen id survives the reload
            // triggered from OnGui.
            DontDestroyOnLoad(gameObject);
		}

		public override void OnContainerSet ()
		{
            base.OnContainerSet();
			this.Use<IIMGuiDrawingService>().Subscribe(this);
		}

        public void OnGui()
        {
            _isEnabled = GUILayout.Toggle(_isEnabled, "Enable");
            // The previous GUI.enabled is saved and restored at the end, so controls drawn after
            // this one are not disabled.
            var old = GUI.enabled;
            GUI.enabled = _isEnabled;
            _input = GUILayout.TextArea(_input);
            if (GUILayout.Button("Login as: " + _input))
            {
                // The id is stored before the authentication cache is cleared and the app reloads.
                ActiveLinkId = _input;

                this.Use<ISocialNetworkAuthenticateManager>().ClearCache();
                this.Use <ISceneUpdater>().ReloadApp(ReloadResaon.GcAccountChanged, true, new string[0]);
            }
            GUI.enabled = old;
        }
	}
