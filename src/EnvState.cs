/*
 * Environment run states: waiting, playing, ended and stopped, numbered zero to three.
 */
using UnityEngine;

public enum EnvState
{
    WAIT,
    PLAYING,
    END,
    STOPED
}
