using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The stand-ins keep process-wide state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Belmetro.Tests
{
    /// <summary>Collects what reaches Application.logMessageReceived while it lives.</summary>
    sealed class LogCapture : IDisposable
    {
        public readonly List<(string text, LogType type)> Lines = new List<(string, LogType)>();

        public LogCapture() { Application.logMessageReceived += OnLog; }

        void OnLog(string condition, string stackTrace, LogType type) { Lines.Add((condition, type)); }

        public bool Has(string text, LogType type = LogType.Log) { return Lines.Contains((text, type)); }

        public void Dispose() { Application.logMessageReceived -= OnLog; }
    }
}
