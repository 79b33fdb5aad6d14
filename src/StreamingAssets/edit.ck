// edit.ck: the sequencer that EditView runs through Chunity. Three voices of 16 steps share one
// step clock; EditView edits a step by setting editPitch, currentWeather and currentEdit, then
// broadcasting editHappened, and reads back the playing steps and cloudPercent.

global int editPitch;
global int currentWeather;
global int currentEdit;
global Event editHappened;
global int currentRainIdx;
global int currentThunderIdx;
global int currentSnowIdx;
// 0..1 progress toward the next step
global float cloudPercent;

// Pitch of each step, 0 (a rest) at first.
int rainPitch[16];
int thunderPitch[16];
int snowPitch[16];

// MIDI note of each pitch; index 0, the rest, is never played.
[0, 72, 74, 76, 79] @=> int rainNotes[];
[0, 36, 38, 43] @=> int thunderNotes[];
[0, 84, 86, 88, 91] @=> int snowNotes[];

250::ms => dur step;
10::ms => dur tick;

// A timbre for each voice.
SinOsc rain => Envelope rainEnv => dac;
SqrOsc thunder => Envelope thunderEnv => dac;
TriOsc snow => Envelope snowEnv => dac;
0.3 => rain.gain;
0.2 => thunder.gain;
0.3 => snow.gain;
tick => rainEnv.duration => thunderEnv.duration => snowEnv.duration;

// Stores each edit that EditView sends.
fun void listen()
{
    while (true)
    {
        editHappened => now;
        if (currentWeather == 0)
            editPitch => rainPitch[currentEdit];
        else if (currentWeather == 1)
            editPitch => thunderPitch[currentEdit];
        else
            editPitch => snowPitch[currentEdit];
    }
}
spork ~ listen();

fun void play(Osc voice, Envelope env, int note)
{
    if (note > 0)
    {
        Std.mtof(note) => voice.freq;
        env.keyOn();
    }
}

0 => int idx;
while (true)
{
    idx => currentRainIdx => currentThunderIdx => currentSnowIdx;
    play(rain, rainEnv, rainNotes[rainPitch[idx]]);
    play(thunder, thunderEnv, thunderNotes[thunderPitch[idx]]);
    play(snow, snowEnv, snowNotes[snowPitch[idx]]);
    for (0 => int t; t < step / tick; t++)
    {
        t * tick / step => cloudPercent;
        // notes end early enough to fade out before the next step
        if (t == 20)
        {
            rainEnv.keyOff();
            thunderEnv.keyOff();
            snowEnv.keyOff();
        }
        tick => now;
    }
    (idx + 1) % 16 => idx;
}
