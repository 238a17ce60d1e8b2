using System;
using System.Windows.Forms;

/// <summary>The GL information object that the view keeps rooted.</summary>
internal class GLChecks
{
}

namespace GLSL
{
    /// <summary>Owns the view's GLSL shaders; this code loads none, so nothing is left to release.</summary>
    internal sealed class ShaderHandler : IDisposable
    {
        public void Dispose()
        {
        }
    }
}

namespace DORNEMEX
{
    /// <summary>Shown when the haptic loop falls behind its rate.</summary>
    internal class SlowHapticErrorBox : Form
    {
    }

    /// <summary>Shown when the haptic force passes its limit.</summary>
    internal class HapticsForceErrorForm : Form
    {
    }

    /// <summary>Shown when the haptic velocity passes its limit.</summary>
    internal class HapticsVelErrorForm : Form
    {
    }

    /// <summary>Shown when the haptic sphere goes too deep into the molecule.</summary>
    internal class HapticsSpherePenetrationErrorForm : Form
    {
    }
}
