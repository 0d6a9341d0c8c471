using UnityEngine;

public class NoAnimation : MonoBehaviour, IAnimation {

    public void StartAnimation()
	{
        //Do nothing
	}

    public void StopAnimation()
	{
        //Do nothing
    }
}
