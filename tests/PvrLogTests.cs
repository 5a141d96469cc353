/*
 * Checks that PvrLog prefixes each message with the bracketed tag and logs LogError at Error and
 * LogInfo at Log level.
 */
using Unity.XR.Belmetro;
using UnityEngine;
using Xunit;

namespace Belmetro.Tests
{
    public class PvrLogTests
    {
        [Fact]
        public void LogsReachTheEngineWithTheTagAndTheirType()
        {
            using (var log = new LogCapture())
            {
                // LogInfo is given no tag yet still gets the PvrUnitySDK prefix.
                PvrLog.LogError("text", "PvrUnitySDK");
                PvrLog.LogInfo("ready");

                Assert.Equal(new[] { ("[PvrUnitySDK]text", LogType.Error), ("[PvrUnitySDK]ready", LogType.Log) }, log.Lines);
            }
        }
    }
}
