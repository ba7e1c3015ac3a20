/*
 * Boots TestSpawn: a first click connects to Photon and a second creates room TESTER with this
 * client as master, with no errors logged.
 */
using UnityEngine;
using Xunit;

public class PhotonTests
{
    [Fact]
    public void TestSpawnConnectsOnClickThenCreatesRoomTester()
    {
        Host.Program.Boot("TestSpawn");
        Host.Program.Execute("click");
        Engine.Run(0.1f);
        Assert.True(PhotonNetwork.connected);
        Host.Program.Execute("click");
        Engine.Run(0.1f);
        Assert.Equal("TESTER", PhotonNetwork.room.Name);
        Assert.True(PhotonNetwork.player.IsMasterClient);
        Assert.Empty(Engine.Errors);
    }
}
