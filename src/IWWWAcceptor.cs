/*
 * Receives the outcome of a WWW load: the finished request, or an error.
 */
using UnityEngine;


public interface IWWWAcceptor 
{
	void LoadCompleteHandler(WWW www);
	void ErrorHandler();
}
