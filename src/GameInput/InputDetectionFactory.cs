/*
 * Picks mouse-based input detection in the editor or web player, and touch-based detection
 * everywhere else.
 */
using UnityEngine;

namespace GameInput
{
  public static class InputDetectionFactory
  {
    public static InputDetection GetInputDetection()
    {
      if (Application.isEditor || Application.isWebPlayer)
      {
        return new MouseInputDetection();
      }
      else
      {
        return new TouchInputDetection();
      }
    }
  }
}
