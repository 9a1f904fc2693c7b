// The start: the host's part of the engine (scenes are registered in a later change).
using UnityEngine;

class Program
{
    static void Main() => EngineHost.Step();
}
