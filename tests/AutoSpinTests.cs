using UnityEngine;
using Xunit;

public class AutoSpinTests
{
	[Fact]
	public void TurnsAboutItsAxisAtItsSpinSpeed()
	{
		// A scene of the test's own: one object that spins about y at 90 degrees a second.
		Host.Boot(Play.NewFolder());
		Engine.AddScene("SpinTest", "Spinner: AutoSpin\nSpinner: AutoSpin.m_spinAxis = 0 1 0\nSpinner: AutoSpin.m_spinSpeed = 90\n");
		Engine.LoadScene("SpinTest");
		Engine.Frames(30);
		Assert.Equal(45f, GameObject.Find("Spinner").transform.localEulerAngles.y, 0.1f);
		Assert.Empty(Engine.Errors);
	}
}
