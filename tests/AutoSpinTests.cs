using UnityEngine;
using Xunit;

public class AutoSpinTests
{
	[Fact]
	public void TurnsAboutItsAxisAtItsSpinSpeed()
	{
		Play.Scene("SpinTest");
		Engine.Frames(30);
		Assert.Equal(45f, GameObject.Find("Spinner").transform.localEulerAngles.y, 0.1f);
		Assert.Empty(Engine.Errors);
	}
}
