using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine stand-in and the texture cache are static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Logs
{
    public static List<string> Capture()
    {
        var logs = new List<string>();
        Application.logMessageReceived += (condition, stackTrace, type) => logs.Add(condition);
        return logs;
    }
}
