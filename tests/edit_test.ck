// Plays EditView's part against edit.ck, which must be run first (shred 1): prints a line for
// each step played, "rain thunder snow firstPercent lastPercent peak", then ends the run.
global int editPitch;
global int currentWeather;
global int currentEdit;
global Event editHappened;
global int currentRainIdx;
global int currentThunderIdx;
global int currentSnowIdx;
global float cloudPercent;

dac => Gain probe => blackhole;

// as EditView.Notify does
fun void notify(int weather, int step, int pitch)
{
    pitch => editPitch;
    weather => currentWeather;
    step => currentEdit;
    editHappened.broadcast();
    1::samp => now;
}

fun void record(int steps)
{
    currentRainIdx => int idx;
    currentThunderIdx => int thunderIdx;
    currentSnowIdx => int snowIdx;
    cloudPercent => float first => float last;
    0.0 => float peak;
    0 => int seen;
    while (seen < steps)
    {
        1::samp => now;
        if (currentRainIdx != idx)
        {
            chout <= idx <= " " <= thunderIdx <= " " <= snowIdx <= " " <= first <= " " <= last <= " " <= peak <= IO.newline();
            currentRainIdx => idx;
            currentThunderIdx => thunderIdx;
            currentSnowIdx => snowIdx;
            cloudPercent => first => last;
            0.0 => peak;
            seen++;
        }
        else
        {
            cloudPercent => last;
            Math.max(peak, Std.fabs(probe.last())) => peak;
        }
    }
}

record(16);
notify(0, 2, 3);
notify(1, 5, 1);
record(6);
Machine.remove(1);
