using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

// Runs edit.ck in Debian's chuck, with edit_test.ck playing EditView's part.
public class ChuckTests
{
    [Fact]
    public async Task EditCkStepsTheVoicesAndPlaysTheEdits()
    {
        ProcessStartInfo start = new ProcessStartInfo("chuck") { RedirectStandardOutput = true, RedirectStandardError = true };
        start.ArgumentList.Add("--silent");
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "StreamingAssets", "edit.ck"));
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "edit_test.ck"));
        using Process chuck = Process.Start(start);
        Task<string> output = chuck.StandardOutput.ReadToEndAsync();
        Task<string> errors = chuck.StandardError.ReadToEndAsync();
        if (!chuck.WaitForExit(60000))
        {
            chuck.Kill();
            Assert.Fail("chuck did not end");
        }
        string printed = await output;

        // A row a step: rain, thunder and snow index, first and last cloudPercent, peak output.
        float[][] steps = printed.Split('\n', StringSplitOptions.RemoveEmptyEntries)
            .Select(line => line.Split(' ').Select(value => float.Parse(value, CultureInfo.InvariantCulture)).ToArray()).ToArray();
        Assert.True(steps.Length == 22, printed + await errors);
        for (int i = 0; i < steps.Length; i++)
        {
            Assert.Equal(new float[] { i % 16, i % 16, i % 16 }, steps[i].Take(3));
            Assert.True(0 <= steps[i][3] && steps[i][3] < steps[i][4] && steps[i][4] < 1);
        }
        // Every step a rest for the first round; then rain step 2 and thunder step 5 were edited.
        Assert.All(steps.Take(16), step => Assert.Equal(0, step[5]));
        Assert.Equal(new[] { 0f, 0f, 0.3f, 0f, 0f, 0.2f }, steps.Skip(16).Select(step => step[5] > 0 ? (float)Math.Round(step[5], 1) : step[5]));
    }
}
