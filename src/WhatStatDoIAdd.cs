/// <summary>
/// Which minigame stat an object feeds.
/// </summary>
public enum WhatStatDoIAdd
{
    Bruises,
    Faith,
    None
}
