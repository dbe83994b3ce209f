/*
 * Three play modes: single player, local multiplayer and online.
 */
using System;

public enum GameMode
{
    Single,
    Local, 
    Online,
}
