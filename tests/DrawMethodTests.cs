/*
 * Checks that the LBT_Y_GL_N draw method, reached through IDrawMethod, leaves exactly one solid in
 * the shared in-memory object store, with the expected corners, extended data and colour. It also
 * checks that a colour name the converter cannot read throws an error naming that colour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calveren.Plugin;
using MainFormWithIterface;
using Xunit;

public class DrawMethodTests
{
    private static Dictionary<string, double> Inputs() => new Dictionary<string, double>
    {
        ["GLH"] = 100, ["GLW1"] = 100, ["GLW2"] = 50, ["GLL1"] = 30, ["GLL2"] = 10, ["P"] = 45, ["W"] = 40,
        ["a"] = 30, ["x"] = 1000, ["y"] = 2000, ["z"] = 3000, ["北偏角"] = 150,
    };

    private static Action<Dictionary<string, string>, Dictionary<string, double>, List<ulong>> Draw()
    {
        // The store is static and shared, so it is emptied before each draw to make the counts
        // below see only this draw's objects.
        CCreateObject.Objects.Clear();
        var (names, action) = ((IDrawMethod)new DrawMethod_LBT_Y_GL_N.DrawMethod_LBT_Y_GL_N()).DrawMethod();
        Assert.Equal(new[] { "LBT_Y_GL_N" }, names);
        return action;
    }

    [Fact]
    public void DrawsTheTurnedAndMovedSolidWithItsDataAndColour()
    {
        var s = new Dictionary<string, string> { ["color"] = "Red" };
        var d = Inputs();
        Draw()(s, d, new List<ulong>());

        // a = 30°: widths doubled, tan(60°) = √3 per unit of thickness; P = 45°: height 100√2;
        // the turn is 150° + 30° - 90° = 90°, then the move by (1000, 2000, 3000).
        double r = Math.Sqrt(3), h = 100 * Math.Sqrt(2);
        var expected = new[]
        {
            new Point(1010, 2300 - 10 * r, 2780), new Point(1010, 2300 - 10 * r, 2780 - h),
            new Point(1010, 2200 - 10 * r, 2880 - h), new Point(1010, 2200 - 10 * r, 2880),
            new Point(980, 2300 + 20 * r, 2780), new Point(980, 2300 + 20 * r, 2780 - h),
            new Point(980, 2200 + 20 * r, 2880 - h), new Point(980, 2200 + 20 * r, 2880),
        };
        // Single fails unless exactly one object remains, so any outlines made on the way to the
        // solid must already be gone.
        var solid = Assert.Single(CCreateObject.Objects).Value;
        Assert.Equal(expected.Length, solid.Points.Count);
        foreach (var (want, got) in expected.Zip(solid.Points, (want, got) => (want, got)))
        {
            // Nine decimal places absorb the rounding from the sine and cosine of the turn.
            Assert.Equal(want.X, got.X, 9);
            Assert.Equal(want.Y, got.Y, 9);
            Assert.Equal(want.Z, got.Z, 9);
        }
        // Every string input, then every number input as text from ToString, must appear in this
        // order.
        Assert.Equal(s.Concat(d.Select(e => new KeyValuePair<string, string>(e.Key, e.Value.ToString()))), solid.XData);
        Assert.Equal(new byte[] { 255, 0, 0 }, solid.Color);
    }

    [Fact]
    public void AColourTheConverterCannotReadThrows()
    {
        var action = Draw();
        // ThrowsAny accepts any exception type, so only the message ties the failure to the
        // colour.
        var error = Assert.ThrowsAny<Exception>(() => action(new Dictionary<string, string> { ["color"] = "NoSuchColour" }, Inputs(), new List<ulong>()));
        Assert.Contains("NoSuchColour", error.Message);
    }
}
