/*
 * Camera mover with a type name, an enable flag and input filters. OnGetInput takes a batch of
 * input events and returns a bool, and the mover can zoom, rotate and tilt by a float.
 */
using System.Collections.Generic;

public interface ICameraMover : IViewService, IServiceBase
{
    string Type { get; }

    bool Enable { get; set; }

    GameInput.CameraMover.InputFilter Filters { get; set; }

    void Reset();

    bool OnGetInput(IEnumerable<GameInput.InputEvent> _events);

    void Zoom(float value);

    void Rotate(float value);

    void Tilt(float value);
}
