// Play input to the engine.
using System;
using Xunit;

public class InputTests : CoreTest
{
    [Fact]
    public void HeldKeysReachTheEngineAndTheMenuReleasesThem()
    {
        Play();
        m_host.Press("kRight");
        m_host.Press("kUp");
        m_host.Frames(10);
        // Both held keys reach the engine together, and x grows past 32 while they are held.
        Assert.Equal("1,2", Keys());
        Assert.True(EngineInt("x") > 32);
        // Entering state 8 releases every held key, so Keys reads "-".
        Run("state 8");
        Assert.Equal("-", Keys());
    }

    [Fact]
    public void HoldGunModeDrawsOnlyOnceTheRunEnds()
    {
        Play();
        // While the player line ends in 225, holding Gun sends nothing. Once the same line ends in
        // 0, a key goes down for exactly one frame and then up again.
        Run("player 32 142 1 4 225");
        m_host.Press("Gun");
        m_host.Frames(3);
        Assert.Equal("-", Keys());
        // The run ends: Space goes down until the state differs from the one seen at the press.
        Run("player 32 142 1 4 0");
        Assert.Equal("7", Keys());
        m_host.Frames(1);
        Assert.Equal("-", Keys());
        m_host.Release("Gun");
        // Space leaves hold-gun mode: Space is then a plain key.
        m_host.Press("kSpace");
        m_host.Frames(1);
        // A Space press turns m_holdGunMode off, so Space's key then follows the button: down
        // while pressed, up on release.
        Assert.False(Game.m_holdGunMode);
        Assert.Equal("7", Keys());
        m_host.Release("kSpace");
        m_host.Frames(1);
        Assert.Equal("-", Keys());
    }

    [Fact]
    public void MouseButtonsGiveShiftAndEnterAndTheWheelSpaceForItsDelay()
    {
        Play();
        m_host.Mouse(1, true);
        m_host.Mouse(2, true);
        m_host.Frames(1);
        // Both mouse buttons held in the same frame reach the engine as two keys at once.
        Assert.Equal("5,8", Keys());
        m_host.Mouse(1, false);
        m_host.Mouse(2, false);
        // Out of hold-gun mode, whose idle frames send Space up, the wheel's Space is held 1.5 s.
        m_host.Press("kSpace");
        m_host.Frames(1);
        m_host.Release("kSpace");
        m_host.Frames(1);
        m_host.Wheel(0.8f);
        m_host.Frames(1);
        m_host.Wheel(0f);
        Assert.Equal("7", Keys());
        // The wheel's key is still held 41 frames after the scroll and is up by 51, so its delay
        // ends in between.
        m_host.Frames(40);
        Assert.Equal("7", Keys());
        m_host.Frames(10);
        Assert.Equal("-", Keys());
    }

    [Fact]
    public void ModernTouchRewindSendsOnlyTheRewindKeys()
    {
        Play();
        // With ModernTouchMode on and rewind active, holding left and up sends only "0".
        // rewindvalue falls below rewindmax, so the rewind runs.
        Singleton<OptionsManager>.Instance.SetKey("ModernTouchMode", true);
        Game.activateRewind();
        m_host.Frames(1);
        m_host.Press("kLeft");
        m_host.Press("kUp");
        m_host.Frames(3);
        Assert.Equal("0", Keys());
        Assert.True(EngineInt("rewindvalue") < EngineInt("rewindmax"));
        m_host.Release("kLeft");
        m_host.Frames(1);
        Assert.Equal("-", Keys());
    }

    [Fact]
    public void UnpluggingTheLastJoystickPausesPlay()
    {
        Play();
        m_host.Pad(Guid.NewGuid().ToString());
        m_host.Pad(Guid.NewGuid().ToString());
        m_host.Frames(1);
        // With two pads plugged, unplugging one leaves play in state 0. Only unplugging the second
        // moves the engine to state 2.
        m_host.Unplug();
        m_host.Frames(2);
        Assert.Equal(0, EngineInt("state"));
        m_host.Unplug();
        m_host.Frames(2);
        Assert.Equal(2, EngineInt("state"));
    }

    [Fact]
    public void NotificationLockReleasesKeysAndHoldsTheEngine()
    {
        Play();
        m_host.Press("kRight");
        m_host.Frames(2);
        // The frame count is read one frame after the lock is set, so the lock has taken effect.
        // Ten more frames then leave it unchanged and release the held key.
        Game.m_lockForNotification = true;
        m_host.Frames(1);
        int frames = EngineInt("frames");
        m_host.Frames(10);
        Assert.Equal("-", Keys());
        Assert.Equal(frames, EngineInt("frames"));
    }
}
