// Stand-in for the engine's keyboard: keys typed in the terminal reach UnityEngine.Input. A
// terminal reports presses, not releases, so each press holds its key a short while (a held key
// repeats, which keeps it held).
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

public class TerminalKeys
{
    const float HoldSeconds = 0.2f;

    readonly ConcurrentQueue<KeyCode> typed = new ConcurrentQueue<KeyCode>();

    public TerminalKeys()
    {
        Thread reader = new Thread(Read) { IsBackground = true };
        reader.Start();
    }

    public void Feed()
    {
        KeyCode key;
        while (typed.TryDequeue(out key))
            Input.Press(key, HoldSeconds);
    }

    void Read()
    {
        if (Console.IsInputRedirected)
        {
            ReadStream();
            return;
        }
        while (true)
        {
            KeyCode key = ToKeyCode(Console.ReadKey(true));
            if (key != KeyCode.None)
                typed.Enqueue(key);
        }
    }

    /// <summary>
    /// Input piped in (not a terminal): characters, with the terminals' escape codes for arrows.
    /// </summary>
    void ReadStream()
    {
        int c;
        while ((c = Console.In.Read()) >= 0)
        {
            KeyCode key = KeyCode.None;
            if (c == 27 && Console.In.Peek() == '[')
            {
                Console.In.Read();
                int code = Console.In.Read();
                key = code == 'A' ? KeyCode.UpArrow : code == 'B' ? KeyCode.DownArrow : code == 'C' ? KeyCode.RightArrow : code == 'D' ? KeyCode.LeftArrow : KeyCode.None;
            }
            else
            {
                key = FromChar((char)c);
            }
            if (key != KeyCode.None)
                typed.Enqueue(key);
            Thread.Sleep(50);
        }
    }

    static KeyCode ToKeyCode(ConsoleKeyInfo info)
    {
        switch (info.Key)
        {
            case ConsoleKey.UpArrow: return KeyCode.UpArrow;
            case ConsoleKey.DownArrow: return KeyCode.DownArrow;
            case ConsoleKey.LeftArrow: return KeyCode.LeftArrow;
            case ConsoleKey.RightArrow: return KeyCode.RightArrow;
            case ConsoleKey.Enter: return KeyCode.Return;
            case ConsoleKey.Escape: return KeyCode.Escape;
        }
        return FromChar(info.KeyChar);
    }

    static KeyCode FromChar(char c)
    {
        c = char.ToLowerInvariant(c);
        if (c >= 'a' && c <= 'z') return KeyCode.A + (c - 'a');
        if (c >= '0' && c <= '9') return KeyCode.Alpha0 + (c - '0');
        if (c == ' ') return KeyCode.Space;
        if (c == '\r' || c == '\n') return KeyCode.Return;
        if (c == 27) return KeyCode.Escape;
        return KeyCode.None;
    }
}
