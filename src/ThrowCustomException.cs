/*
 * Component whose Start always throws a nested, otherwise empty exception type.
 */
using UnityEngine;
using System;

public class ThrowCustomException : MonoBehaviour {

    public void Start()
    {
        throw new CustomException();
    }

    class CustomException : Exception
    {
    }
}
