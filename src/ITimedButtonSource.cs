using System;

/// <summary>
/// Data behind a time-limited side-panel button (pack, island, claw, event offers): what it
/// shows, when it is visible, and what a click does. PropertyChanged names the property that
/// changed.
/// </summary>
public interface ITimedButtonSource
{
    event Action<ITimedButtonSource, string> PropertyChanged;

    string IconKey { get; }

    string LayoutSpriteName { get; }

    bool LoadIcon { get; }

    string Title { get; }

    string TimeLeft { get; }

    bool IsVisible { get; }

    int Order { get; }

    void Update();

    void OnClick();

    void Unsubscribe();
}
