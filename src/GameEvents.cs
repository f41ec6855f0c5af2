/*
 * String keys for game-flow messages; each value equals its field name, so a sender and its
 * listeners must use the same field.
 */
using UnityEngine;

public static class GameEvents 
{
    public static string LoadGameBackground = "LoadGameBackground";
    public static string GameBackgroundWasLoaded = "GameBackgroundWasLoaded";

    public static string StopGame = "StopGame";
    public static string StartGame = "StartGame";
    public static string WakeUp = "WakeUp";
}
