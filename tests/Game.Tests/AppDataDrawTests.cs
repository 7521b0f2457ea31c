/*
 * Checks two AppData helpers: GetFig counts decimal digits while ignoring the sign, and
 * GetParabolaValue gives the height of a hop at a given frame.
 */
using Xunit;
using main;

[Collection("InProcess")]
public class AppDataDrawTests
{
	[Fact]
	public void GetFigCountsDigitsWithoutSign()
	{
		Assert.Equal(1, AppData.GetFig(0));
		Assert.Equal(1, AppData.GetFig(9));
		Assert.Equal(2, AppData.GetFig(10));
		Assert.Equal(4, AppData.GetFig(-1234));
		Assert.Equal(19, AppData.GetFig(long.MinValue));
	}

	[Fact]
	public void ParabolaPeaksHalfwayAndStaysAboveGround()
	{
		// DrawEffect's hop: 48 dots high over 20 frames.
		Assert.Equal(0f, AppData.GetParabolaValue(48, 20, 0));
		Assert.Equal(48f, AppData.GetParabolaValue(48, 20, 10));
		// Frame 15 is 5 frames past the peak at 10, which gives 48 × (1 − (5/10)²) = 36.
		Assert.Equal(36f, AppData.GetParabolaValue(48, 20, 15));
		Assert.Equal(0f, AppData.GetParabolaValue(48, 20, 25));
	}
}
