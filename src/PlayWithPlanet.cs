/*
 * Builds a LibNoise module graph for a planet from inspector settings, using three parallel
 * chains: a first noise, a second noise and a control noise. RebuildNoise reconfigures each
 * chain's reused generator, wraps it in a new ScaleBias, and can wrap that in one modifier. It
 * then joins the first two chains with a combiner or, when the combiner is Off, with a Blend or
 * Select driven by the control chain. Each chain keeps a five-slot array (base, Abs, Clamp,
 * Invert, Exponent) and an index naming the slot to read. Start seeds those arrays and
 * RebuildNoise refreshes them.
 */
using UnityEngine;
using LibNoise.Unity;
using LibNoise.Unity.Generator;
using LibNoise.Unity.Operator;

// a planet that tests the many operators and generators and stuff avaliable to generate

public class PlayWithPlanet : PlanetType 
{
    /// <summary>
    /// The n1 switch handles Billow, Cylinders, Perlin, RidgedMulti, Spheres and Voronoi. The value
    /// chosen here decides which of these reused generators is reconfigured and becomes the first
    /// chain's base.
    /// </summary>
    public NoiseType n1; 
    
    /// <summary>
    /// Scale and bias go to ScaleBias, which outputs source * scale + bias. With the defaults 10
    /// and 0, a generator value of 0.5 becomes 5.0.
    /// </summary>
    public float n1Scale        = 10.0f;
    public float n1ScaleBias    = 0.0f;
    /// <summary>
    /// Frequency reaches every n1 generator. Lacunarity and octave count reach Billow, Perlin and
    /// RidgedMulti; persistence reaches only Billow and Perlin; the seed reaches Billow, Perlin,
    /// RidgedMulti and Voronoi. A generator ignores any setting it does not take.
    /// </summary>
    public float n1Frequency    = 0.01f;
    public float n1Lacunarity   = 1.0f;
    public int   n1Octave       = 1;
    public float n1Persistence  = 1.0f;
    public int   n1Seed         = 1;

    /// <summary>
    /// Decides which slot of a_noises1 is read. Off reads the scaled base in slot 0; each other
    /// choice builds its operator around n1Scaled and reads slot 1, 2, 3 or 4.
    /// </summary>
    public NoiseModifier n1Modifier;

    /// <summary>
    /// Used only when n1Modifier is Clamp. With 0 and 20, a scaled value of -3 reads as 0 and 25
    /// reads as 20. The exponent below is used only by the Exponent modifier.
    /// </summary>
    public float n1ModClampMin  = 0.0f;
    public float n1ModClampMax  = 20.0f;
    public float n1ModExponent  = 2.0f;

    /// <summary>
    /// Joins the selected outputs of the first and second chains. Any value other than Off returns
    /// from RebuildNoise before noiseSelector is looked at.
    /// </summary>
    public NoiseCombiner nCombiner;

    /// <summary>
    /// Besides the generators of the first chain, the n2 switch also handles Nothing, Const and
    /// Checkerboard, which put a constant or an unconfigured checker in slot 0.
    /// </summary>
    public Noise2Type n2;
    
    public float n2Scale        = 10.0f;
    public float n2ScaleBias    = 0.0f;
    public float n2Frequency    = 0.01f;
    public float n2Lacunarity   = 1.0f;
    public int   n2Octave       = 1;
    public float n2Persistence  = 1.0f;
    public int   n2Seed         = 1;
    /// <summary>
    /// Value of the new Const module built when n2 is Const. Const skips ScaleBias, so n2Scale and
    /// n2ScaleBias do not apply to it.
    /// </summary>
    public float n2ConstValue   = 1.0f;

    /// <summary>
    /// Uses the same slot mapping as n1Modifier, but the operator wraps a_noises2[0] rather than
    /// n2Scaled.
    /// </summary>
    public Noise2Modifier n2Modifier;

    public float n2ModClampMin  = 0.0f;
    public float n2ModClampMax  = 20.0f;
    public float n2ModExponent  = 2.0f;

    ///////////////////////
    public NoiseCType nC; 
    
    /// <summary>
    /// Settings for the control chain, used the same way as the n2 ones. This chain is only ever
    /// passed as the third module of Blend or Select and is never returned on its own.
    /// </summary>
    public float nCScale        = 10.0f;
    public float nCScaleBias    = 0.0f;
    public float nCFrequency    = 0.01f;
    public float nCLacunarity   = 1.0f;
    public int   nCOctave       = 1;
    public float nCPersistence  = 1.0f;
    public int   nCSeed         = 1;
    public float nCConstValue   = 1.0f;

    /// <summary>
    /// Uses the same slot mapping as n2Modifier and wraps a_noisesC[0].
    /// </summary>
    public NoiseCModifier nCModifier;

    public float nCModClampMin  = 0.0f;
    public float nCModClampMax  = 20.0f;
    public float nCModExponent  = 2.0f;
    
    /// <summary>
    /// Consulted only when nCombiner is Off. Blend and Select take the first two chains as inputs
    /// and the control chain as the third module. If nC is Nothing, both return the first chain
    /// alone.
    /// </summary>
    public NoiseSelector noiseSelector;
    /// <summary>
    /// Select outputs one input where the control value lies within selectMin..selectMax and the
    /// other input outside that band, with selectFallOff softening the edges. With -1 and 1, a
    /// control value of 0.3 falls inside.
    /// </summary>
    public float selectMin = -1.0f;
    public float selectMax = 1.0f;
    public float selectFallOff = 1.0f;
    /// <summary>
    /// Exchanges the first and second inputs of Blend or Select, which reverses which chain fills
    /// the band (or which end of the blend each chain sits at). The combiner ignores this flag.
    /// </summary>
    public bool swapN1andN2 = false;

    // The generator
    LibNoise.Unity.Generator.Billow        billow        = new LibNoise.Unity.Generator.Billow();
    /// <summary>
    /// These generators are created once and changed in place on every rebuild. Settings on a
    /// generator that is not currently selected stay as they were last set.
    /// </summary>
    LibNoise.Unity.Generator.Cylinders     cylinders     = new LibNoise.Unity.Generator.Cylinders();
    LibNoise.Unity.Generator.Perlin        perlin        = new LibNoise.Unity.Generator.Perlin();
    LibNoise.Unity.Generator.RidgedMultifractal ridgedmulti   = new LibNoise.Unity.Generator.RidgedMultifractal();
    LibNoise.Unity.Generator.Spheres       spheres       = new LibNoise.Unity.Generator.Spheres();
    LibNoise.Unity.Generator.Voronoi       voronoi       = new LibNoise.Unity.Generator.Voronoi();
   
    // The modifier
    LibNoise.Unity.Operator.Abs      abs      = new LibNoise.Unity.Operator.Abs();
    /// <summary>
    /// These default operators only fill the array in Start. RebuildNoise replaces a field with a
    /// new operator wrapping the scaled base whenever its modifier is chosen.
    /// </summary>
    LibNoise.Unity.Operator.Clamp    clamp    = new LibNoise.Unity.Operator.Clamp();
    LibNoise.Unity.Operator.Invert   invert   = new LibNoise.Unity.Operator.Invert();
    LibNoise.Unity.Operator.Exponent exp      = new LibNoise.Unity.Operator.Exponent();
    
    // the base, scaled module
    LibNoise.Unity.Operator.ScaleBias n1Scaled    = null;
    //////////////////////////////-N2-----------------------------------
    // The generator
    LibNoise.Unity.Generator.Billow        billow2       = new LibNoise.Unity.Generator.Billow();
    /// <summary>
    /// The checker is never given any settings, so it runs with the library's default
    /// configuration.
    /// </summary>
    LibNoise.Unity.Generator.Checker       checker2      = new LibNoise.Unity.Generator.Checker();
    /// <summary>
    /// Replaced by a new Const when n2 is Const, and has its Value set to 0 when n2 is Nothing. In
    /// both cases it ends up in slot 0.
    /// </summary>
    LibNoise.Unity.Generator.Const         const2        = new LibNoise.Unity.Generator.Const();
    LibNoise.Unity.Generator.Cylinders     cylinders2    = new LibNoise.Unity.Generator.Cylinders();
    LibNoise.Unity.Generator.Perlin        perlin2       = new LibNoise.Unity.Generator.Perlin();
    LibNoise.Unity.Generator.RidgedMultifractal ridgedmulti2  = new LibNoise.Unity.Generator.RidgedMultifractal();
    LibNoise.Unity.Generator.Spheres       spheres2      = new LibNoise.Unity.Generator.Spheres();
    LibNoise.Unity.Generator.Voronoi       voronoi2      = new LibNoise.Unity.Generator.Voronoi();
   
   // The modifier
    LibNoise.Unity.Operator.Abs      abs2      = new LibNoise.Unity.Operator.Abs();
    LibNoise.Unity.Operator.Clamp    clamp2    = new LibNoise.Unity.Operator.Clamp();
    LibNoise.Unity.Operator.Invert   invert2   = new LibNoise.Unity.Operator.Invert();
    LibNoise.Unity.Operator.Exponent exp2      = new LibNoise.Unity.Operator.Exponent();
    
    // the base, scaled module
    LibNoise.Unity.Operator.ScaleBias n2Scaled    = null;

    //////////////////////////////-N3-----------------------------------
    // The generator
    LibNoise.Unity.Generator.Billow        billowC       = new LibNoise.Unity.Generator.Billow();
    LibNoise.Unity.Generator.Checker       checkerC      = new LibNoise.Unity.Generator.Checker();
    /// <summary>
    /// Replaced by a new Const when nC is Const, and then placed in slot 0 of a_noisesC.
    /// </summary>
    LibNoise.Unity.Generator.Const         constC        = new LibNoise.Unity.Generator.Const();
    LibNoise.Unity.Generator.Cylinders     cylindersC    = new LibNoise.Unity.Generator.Cylinders();
    LibNoise.Unity.Generator.Perlin        perlinC       = new LibNoise.Unity.Generator.Perlin();
    LibNoise.Unity.Generator.RidgedMultifractal ridgedmultiC  = new LibNoise.Unity.Generator.RidgedMultifractal();
    LibNoise.Unity.Generator.Spheres       spheresC      = new LibNoise.Unity.Generator.Spheres();
    LibNoise.Unity.Generator.Voronoi       voronoiC      = new LibNoise.Unity.Generator.Voronoi();
   
   // The modifier
    LibNoise.Unity.Operator.Abs      absC      = new LibNoise.Unity.Operator.Abs();
    LibNoise.Unity.Operator.Clamp    clampC    = new LibNoise.Unity.Operator.Clamp();
    LibNoise.Unity.Operator.Invert   invertC   = new LibNoise.Unity.Operator.Invert();
    LibNoise.Unity.Operator.Exponent expC      = new LibNoise.Unity.Operator.Exponent();
    
    // the base, scaled module
    LibNoise.Unity.Operator.ScaleBias nCScaled    = null;


    //// things to be Combined 
    LibNoise.Unity.ModuleBase[] a_noises1 = new LibNoise.Unity.ModuleBase[5];
    /// <summary>
    /// Like a_noises1, these arrays use slot 0 for the scaled base, 1 for Abs, 2 for Clamp, 3 for
    /// Invert and 4 for Exponent. A rebuild writes slot 0 and at most one modifier slot, so other
    /// slots can keep operators from earlier rebuilds that no index points at.
    /// </summary>
    LibNoise.Unity.ModuleBase[] a_noises2 = new LibNoise.Unity.ModuleBase[5];
    LibNoise.Unity.ModuleBase[] a_noisesC = new LibNoise.Unity.ModuleBase[5];

    /// <summary>
    /// These indexes name the slot read from each array. They persist between rebuilds and are
    /// reset to 0 whenever the matching modifier is Off.
    /// </summary>
    private int noise1Index = 0;
    private int noise2Index = 0;
    private int nCIndex = 0;
    
    ////

    void Start () 
    {
        // Unity calls Start once before the first frame. Slot 0 receives the scaled fields, which
        // are still null at this point, and slots 1 to 4 receive operators with no source.
        // RebuildNoise must run before slot 0 holds a module.
        a_noises1[0] = n1Scaled;
        a_noises1[1] = abs;
        a_noises1[2] = clamp;
        a_noises1[3] = invert;
        a_noises1[4] = exp;

        a_noises2[0] = n2Scaled;
        a_noises2[1] = abs2;
        a_noises2[2] = clamp2;
        a_noises2[3] = invert2;
        a_noises2[4] = exp2;
        
        a_noisesC[0] = nCScaled;
        a_noisesC[1] = absC;
        a_noisesC[2] = clampC;
        a_noisesC[3] = invertC;
        a_noisesC[4] = expC;
    }

    /// <summary>
    /// Works in a fixed order. The three generator switches fill slot 0 of each array, the three
    /// modifier switches then wrap that base, and only then are the chains joined, so a modifier
    /// wraps the base built earlier in the same call. Each call allocates new ScaleBias and
    /// modifier operators but reuses the generators.
    /// </summary>
    public override LibNoise.Unity.ModuleBase RebuildNoise ()
    {
            ////////////////////////////-noise1--------------
        switch (n1)
        {
            case NoiseType.Billow:           
                billow.Frequency    = n1Frequency;
                billow.Lacunarity   = n1Lacunarity;
                billow.OctaveCount  = n1Octave;
                billow.Persistence  = n1Persistence;
                billow.Seed         = n1Seed;
                // Scale, bias and source are passed to the constructor, so a new ScaleBias is
                // built each time. Slot 0 is updated so that index 0 (modifier Off) reads the new
                // instance.
                n1Scaled = new LibNoise.Unity.Operator.ScaleBias(n1Scale, n1ScaleBias, billow);
                a_noises1[0] = n1Scaled;
                break;
            case NoiseType.Cylinders: 
                // Cylinders and Spheres take only a frequency.
                cylinders.Frequency = n1Frequency;
                n1Scaled = new LibNoise.Unity.Operator.ScaleBias(n1Scale, n1ScaleBias, cylinders);
                a_noises1[0] = n1Scaled;
                break;
            case NoiseType.Perlin:              
                perlin.Frequency    = n1Frequency;
                perlin.Lacunarity   = n1Lacunarity;
                perlin.OctaveCount  = n1Octave;
                perlin.Persistence  = n1Persistence;
                perlin.Seed         = n1Seed;
                n1Scaled = new LibNoise.Unity.Operator.ScaleBias(n1Scale, n1ScaleBias, perlin);
                a_noises1[0] = n1Scaled;
                break;
            case NoiseType.RidgedMulti:         
                // RidgedMulti gets no persistence.
                ridgedmulti.Frequency    = n1Frequency;
                ridgedmulti.Lacunarity   = n1Lacunarity;
                ridgedmulti.OctaveCount  = n1Octave;
                ridgedmulti.Seed         = n1Seed;
                n1Scaled = new LibNoise.Unity.Operator.ScaleBias(n1Scale, n1ScaleBias, ridgedmulti);
                a_noises1[0] = n1Scaled;
                break;
            case NoiseType.Spheres:             
                spheres.Frequency = n1Frequency;
                n1Scaled = new LibNoise.Unity.Operator.ScaleBias(n1Scale, n1ScaleBias, spheres);
                a_noises1[0] = n1Scaled;
                break;
            case NoiseType.Voronoi:             
                // Voronoi gets only frequency and seed.
                voronoi.Frequency    = n1Frequency;
                voronoi.Seed         = n1Seed;
                n1Scaled = new LibNoise.Unity.Operator.ScaleBias(n1Scale, n1ScaleBias, voronoi);
                a_noises1[0] = n1Scaled;
                break;
        }

                ////////////////////////////-noise2--------------
        switch (n2)
        {
            // Nothing puts a constant 0 in slot 0, which the selector reads; the combiner below
            // returns n1 alone instead.
            case Noise2Type.Nothing:    
                // The existing const2 is reused, so if n2 was Const on an earlier call, that
                // instance now reads 0.
                const2.Value = 0.0;
                a_noises2[0] = const2;
                break;
            case Noise2Type.Billow:           
                billow2.Frequency   = n2Frequency;
                billow2.Lacunarity  = n2Lacunarity;
                billow2.OctaveCount = n2Octave;
                billow2.Persistence = n2Persistence;
                billow2.Seed        = n2Seed;
                n2Scaled = new LibNoise.Unity.Operator.ScaleBias(n2Scale, n2ScaleBias, billow2);
                a_noises2[0] = n2Scaled;
                break;
            case Noise2Type.Checkerboard:
                // Scaled like the generated noises, but there is no frequency or seed to set.
                n2Scaled = new LibNoise.Unity.Operator.ScaleBias(n2Scale, n2ScaleBias, checker2);
                a_noises2[0] = n2Scaled;
                break;
            case Noise2Type.Const:      
                // Output is n2ConstValue everywhere, for example 1.0 by default, with which a
                // Multiply combiner returns the first chain unchanged.
                const2 = new LibNoise.Unity.Generator.Const(n2ConstValue); 
                a_noises2[0] = const2; 
                break;
            case Noise2Type.Cylinders: 
                cylinders2.Frequency = n2Frequency;
                n2Scaled = new LibNoise.Unity.Operator.ScaleBias(n2Scale, n2ScaleBias, cylinders2);
                a_noises2[0] = n2Scaled;
                break;
            case Noise2Type.Perlin:              
                perlin2.Frequency    = n2Frequency;
                perlin2.Lacunarity   = n2Lacunarity;
                perlin2.OctaveCount  = n2Octave;
                perlin2.Persistence  = n2Persistence;
                perlin2.Seed         = n2Seed;
                n2Scaled = new LibNoise.Unity.Operator.ScaleBias(n2Scale, n2ScaleBias, perlin2);
                a_noises2[0] = n2Scaled;
                break;
            case Noise2Type.RidgedMulti:         
                ridgedmulti2.Frequency    = n2Frequency;
                ridgedmulti2.Lacunarity   = n2Lacunarity;
                ridgedmulti2.OctaveCount  = n2Octave;
                ridgedmulti2.Seed         = n2Seed;
                n2Scaled = new LibNoise.Unity.Operator.ScaleBias(n2Scale, n2ScaleBias, ridgedmulti2);
                a_noises2[0] = n2Scaled;
                break;
            case Noise2Type.Spheres:             
                spheres2.Frequency = n2Frequency;
                n2Scaled = new LibNoise.Unity.Operator.ScaleBias(n2Scale, n2ScaleBias, spheres2);
                a_noises2[0] = n2Scaled;
                break;
            case Noise2Type.Voronoi:             
                voronoi2.Frequency    = n2Frequency;
                voronoi2.Seed         = n2Seed;
                n2Scaled = new LibNoise.Unity.Operator.ScaleBias(n2Scale, n2ScaleBias, voronoi2);
                a_noises2[0] = n2Scaled;
                break;
        }

                ////////////////////////////-noiseCombined--------------
        switch (nC)
        {
            case NoiseCType.Nothing:    
                // Only zeroes constC. Both selector branches return the first chain alone when nC
                // is Nothing, before a_noisesC is read.
                constC.Value = 0.0;
                break;
            case NoiseCType.Billow:           
                billowC.Frequency   = nCFrequency;
                billowC.Lacunarity  = nCLacunarity;
                billowC.OctaveCount = nCOctave;
                billowC.Persistence = nCPersistence;
                billowC.Seed        = nCSeed;
                nCScaled = new LibNoise.Unity.Operator.ScaleBias(nCScale, nCScaleBias, billowC);
                a_noisesC[0] = nCScaled;
                break;
            case NoiseCType.Checkerboard:
                nCScaled = new LibNoise.Unity.Operator.ScaleBias(nCScale, nCScaleBias, checkerC);
                a_noisesC[0] = nCScaled;
                break;
            case NoiseCType.Const:      
                constC = new LibNoise.Unity.Generator.Const(nCConstValue); 
                a_noisesC[0] = constC; 
                break;
            case NoiseCType.Cylinders: 
                cylindersC.Frequency = nCFrequency;
                nCScaled = new LibNoise.Unity.Operator.ScaleBias(nCScale, nCScaleBias, cylindersC);
                a_noisesC[0] = nCScaled;
                break;
            case NoiseCType.Perlin:              
                perlinC.Frequency    = nCFrequency;
                perlinC.Lacunarity   = nCLacunarity;
                perlinC.OctaveCount  = nCOctave;
                perlinC.Persistence  = nCPersistence;
                perlinC.Seed         = nCSeed;
                nCScaled = new LibNoise.Unity.Operator.ScaleBias(nCScale, nCScaleBias, perlinC);
                a_noisesC[0] = nCScaled;
                break;
            case NoiseCType.RidgedMulti:         
                ridgedmultiC.Frequency    = nCFrequency;
                ridgedmultiC.Lacunarity   = nCLacunarity;
                ridgedmultiC.OctaveCount  = nCOctave;
                ridgedmultiC.Seed         = nCSeed;
                nCScaled = new LibNoise.Unity.Operator.ScaleBias(nCScale, nCScaleBias, ridgedmultiC);
                a_noisesC[0] = nCScaled;
                break;
            case NoiseCType.Spheres:             
                spheresC.Frequency = nCFrequency;
                nCScaled = new LibNoise.Unity.Operator.ScaleBias(nCScale, nCScaleBias, spheresC);
                a_noisesC[0] = nCScaled;
                break;
            case NoiseCType.Voronoi:             
                voronoiC.Frequency    = nCFrequency;
                voronoiC.Seed         = nCSeed;
                nCScaled = new LibNoise.Unity.Operator.ScaleBias(nCScale, nCScaleBias, voronoiC);
                a_noisesC[0] = nCScaled;
                break;
        }
        
                        // NOISE 1 Modifier
        switch (n1Modifier)
        {
            // Off reads slot 0 directly. Every other case wraps n1Scaled, the ScaleBias built
            // above, and stores the new operator in its own slot.
            case NoiseModifier.Off:
                noise1Index = 0;
                break;
            case NoiseModifier.Abs:     
                // A base value of -4 reads as 4.
                abs = new LibNoise.Unity.Operator.Abs(n1Scaled);
                a_noises1[1] = abs;             
                noise1Index = 1;
                break;
            case NoiseModifier.Clamp:   
                // With the default bounds 0 and 20, a base of -3 reads as 0, 7 as 7 and 25 as 20.
                clamp = new LibNoise.Unity.Operator.Clamp(n1ModClampMin, n1ModClampMax, n1Scaled);
                a_noises1[2] = clamp;             
                noise1Index = 2;
                break;
            case NoiseModifier.Invert: 
                // Invert negates its input, so a base of 5.0 reads as -5.0.
                invert = new LibNoise.Unity.Operator.Invert(n1Scaled);
                a_noises1[3] = invert;             
                noise1Index = 3;
                break;
            case NoiseModifier.Exponent: 
                exp = new LibNoise.Unity.Operator.Exponent(n1ModExponent, n1Scaled);
                a_noises1[4] = exp;             
                noise1Index = 4;
                break;
        }
        
                        // NOISE 2 Modifier
        switch (n2Modifier)
        {
            // These cases wrap a_noises2[0] instead of n2Scaled, so a Const or Nothing base set in
            // the switch above is modified as well.
            case Noise2Modifier.Off:
                noise2Index = 0;
                break;
            case Noise2Modifier.Abs:     
                abs2 = new LibNoise.Unity.Operator.Abs(a_noises2[0]);
                a_noises2[1] = abs2;             
                noise2Index = 1;
                break;
            case Noise2Modifier.Clamp:   
                clamp2 = new LibNoise.Unity.Operator.Clamp(n2ModClampMin, n2ModClampMax, a_noises2[0]);
                a_noises2[2] = clamp2;             
                noise2Index = 2;
                break;
            case Noise2Modifier.Invert:
                invert2 = new LibNoise.Unity.Operator.Invert(a_noises2[0]);
                a_noises2[3] = invert2;             
                noise2Index = 3;
                break;
            case Noise2Modifier.Exponent: 
                exp2 = new LibNoise.Unity.Operator.Exponent(n2ModExponent, a_noises2[0]);
                a_noises2[4] = exp2;             
                noise2Index = 4;
                break;
                
        }
        
                        // NOISE Combined Modifier
        switch (nCModifier)
        {
            // Works like the n2 modifier switch, wrapping whatever a_noisesC[0] holds.
            case NoiseCModifier.Off:
                nCIndex = 0;
                break;
            case NoiseCModifier.Abs:     
                absC = new LibNoise.Unity.Operator.Abs(a_noisesC[0]);
                a_noisesC[1] = absC;             
                nCIndex = 1;
                break;
            case NoiseCModifier.Clamp:   
                clampC = new LibNoise.Unity.Operator.Clamp(nCModClampMin, nCModClampMax, a_noisesC[0]);
                a_noisesC[2] = clampC;             
                nCIndex = 2;
                break;
            case NoiseCModifier.Invert: 
                invertC = new LibNoise.Unity.Operator.Invert(a_noisesC[0]);
                a_noisesC[3] = invertC;             
                nCIndex = 3;
                break;
            case NoiseCModifier.Exponent: 
                expC = new LibNoise.Unity.Operator.Exponent(nCModExponent, a_noisesC[0]);
                a_noisesC[4] = expC;             
                nCIndex = 4;
                break;
        }

        // Any combiner other than Off returns here, so the selector below is reached only when
        // nCombiner is Off.
        switch (nCombiner)
        {
            case NoiseCombiner.Off: break;
            // With the first chain at 5.0 and the second at 2.0, Add gives 7.0, Max 5.0, Min 2.0,
            // Multiply 10.0 and Power 25.0 (5.0 raised to 2.0).
            case NoiseCombiner.Add:      
                    if (n2 == Noise2Type.Nothing) return a_noises1[noise1Index];
                LibNoise.Unity.Operator.Add Adding = 
                    new LibNoise.Unity.Operator.Add(a_noises1[noise1Index], a_noises2[noise2Index]);
                    return Adding;

            case NoiseCombiner.Max:      
                    if (n2 == Noise2Type.Nothing) return a_noises1[noise1Index];
                LibNoise.Unity.Operator.Max Maxing = 
                    new LibNoise.Unity.Operator.Max(a_noises1[noise1Index], a_noises2[noise2Index]);
                    return Maxing;

            case NoiseCombiner.Min:     
                    if (n2 == Noise2Type.Nothing) return a_noises1[noise1Index];
                LibNoise.Unity.Operator.Min Minning = 
                    new LibNoise.Unity.Operator.Min(a_noises1[noise1Index], a_noises2[noise2Index]);
                    return Minning;

            case NoiseCombiner.Multiply:
                    if (n2 == Noise2Type.Nothing) return a_noises1[noise1Index];
                LibNoise.Unity.Operator.Multiply Multiping = 
                    new LibNoise.Unity.Operator.Multiply(a_noises1[noise1Index], a_noises2[noise2Index]);
                    return Multiping;

            case NoiseCombiner.Power:     
                    if (n2 == Noise2Type.Nothing) return a_noises1[noise1Index];
                LibNoise.Unity.Operator.Power Powering = 
                    new LibNoise.Unity.Operator.Power(a_noises1[noise1Index], a_noises2[noise2Index]);
                    return Powering;
        }
        
        // Both branches pass the selected slot of the control chain as the third module.
        // swapN1andN2 only changes the order of the first two arguments.
        switch (noiseSelector)
        {
            case NoiseSelector.Off: break;
            case NoiseSelector.Blend:
                if (nC == NoiseCType.Nothing) return a_noises1[noise1Index];
                LibNoise.Unity.Operator.Blend blending;
                if (!swapN1andN2)
                    blending = new LibNoise.Unity.Operator.Blend(a_noises1[noise1Index], a_noises2[noise2Index], a_noisesC[nCIndex]);
                else
                    blending = new LibNoise.Unity.Operator.Blend(a_noises2[noise2Index], a_noises1[noise1Index], a_noisesC[nCIndex]);
                    

                    return blending;
            case NoiseSelector.Select:    
                if (nC == NoiseCType.Nothing) return a_noises1[noise1Index];
                LibNoise.Unity.Operator.Select selecting;
                if (!swapN1andN2)
                    selecting = new LibNoise.Unity.Operator.Select(a_noises1[noise1Index], a_noises2[noise2Index], a_noisesC[nCIndex]);
                else
                    selecting = new LibNoise.Unity.Operator.Select(a_noises2[noise2Index], a_noises1[noise1Index], a_noisesC[nCIndex]);
                
                    // Select's band and edge softness are set after construction; Blend takes no
                    // such settings.
                    selecting.Minimum = selectMin;
                    selecting.Maximum = selectMax;
                    selecting.FallOff = selectFallOff;
                    return selecting;
        }
        
        // Reached when neither switch returned, for example when both are Off. Returns the first
        // chain through its selected modifier.
        return a_noises1[noise1Index];
    }

}
