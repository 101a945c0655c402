/*
 * Builds and configures the container only when no ScenesController object exists, and resolves
 * the scenes controller so that it is created.
 */
using UnityEngine;

public class SceneEntryPoint : ServiceBaseMonoBehaviour
{
	public void Start()
	{
		GameObject gameObject = GameObject.Find(typeof(ScenesController).Name);
		if (gameObject == null)
		{
			Container container = new Container();
			Assets.Scripts.Infrastracture.ContainerConfiguration.Configure(container);
			container.Use<IScenesController>();
		}
	}
}
