using UnityEngine;

public class MathHelpers
{
	public const float PHI = 1.618033988f;
	public const float phi = 0.618033988f;
	public const float GOLDEN_ANGLE_SMALL_DEG = 137.507764f;	// use this to scatter points
	public const float GOLDEN_ANGLE_BIG_DEG = 222.492236f;		// use this to scatter points
	public const float PI = 3.14159f;

	/// <summary>
	/// Steps one unit at a time; 2.5 gives 0.5, -0.25 gives 0.75, and 1 stays 1.
	/// </summary>
	public static float Wrap01(float val) {
		while (val>1f) val--;
		while (val<0f) val++;
		return val;
	}


	/// <summary>
	/// 190 gives -170 and 540 gives 180; 180 itself is kept.
	/// </summary>
	public static float AngleForceToPlusMinus180(float angle) {
	    while (angle > 180f) angle -= 2 * 180;
    	while (angle < -180f) angle += 2 * 180;
		return angle;
	}

	public static Vector3 AnglesForceToPlusMinus180(Vector3 angles) {
		return new Vector3(AngleForceToPlusMinus180(angles.x),
				AngleForceToPlusMinus180(angles.y), AngleForceToPlusMinus180(angles.z) );
	}


	/// <summary>
	/// Largest multiple not above myVal, e.g. (17,5) gives 15.
	/// </summary>
	public static int NearestMultipleOfUnder(int myVal, int multiple) {
		int result = 0;
		while (result*multiple<=myVal) result++;
		return (result-1)*multiple;
	}

	/// <summary>
	/// Smallest multiple strictly above myVal, so (15,5) gives 20.
	/// </summary>
	public static int NearestMultipleOfOver(int myVal, int multiple) {
		int result = 0;
		while (result*multiple<=myVal) result++;
		return result*multiple;
	}


	/// <summary>
	/// Clamped projection: segment (0,0,0)-(10,0,0) maps (4,3,0) to (4,0,0) and (-2,1,0) to the
	/// start.
	/// </summary>
	public Vector3 NearestPointOnLineSegment(Vector3 samplePoint, Vector3 lineStart, Vector3 lineEnd) {
		Vector3 lineVector = (lineEnd-lineStart);
		Vector3 sampleVector = (samplePoint-lineStart);
		float sampleLengthAlongLine = Vector3.Dot(sampleVector, lineVector);
		float percentOfLineAlongSample = sampleLengthAlongLine / Vector3.Dot(lineVector, lineVector);
		percentOfLineAlongSample = Mathf.Clamp01(percentOfLineAlongSample);
		return lineStart+(percentOfLineAlongSample*lineVector);
	}

	// kind of a bee crossing over
	public static float Berp(float startValue, float endValue, float curValue) {
	    // The factor is 0 at curValue 0, about 2.05 at 0.5 and about 0.81 at 1.
	    curValue = Mathf.Sin(curValue * PI * (0.2f + 2.5f * curValue * curValue * curValue)) * (1f - Mathf.Pow(curValue, 2.2f) + curValue) * (1f + (1.2f * (1f - curValue)));
	    return (startValue + (endValue - startValue) * curValue);
	}

	// return a set of values that are semi irregularly distributed over the range from start to end
	// 0.0f means regularly spaced, increasing positive numbers increases the irregularity but
	// might percolate throughout the whole range
	public static float[] SemiRegularDistribution(float start, float end, int num, float irregularity) {
		// For 0 to 10 with num 4 and irregularity 0, each step adds 2.5, giving 2.5, 5, 7.5, 10.
		float total = 0f;
		float[] semiRegularLittleList = new float[num];
		for (int i=0; i<num; i++) {
			semiRegularLittleList[i] = UnityEngine.Random.Range(1f, 1+irregularity);
			total += semiRegularLittleList[i];
		}
		float sum = start;
		for (int i=0; i<num; i++) {
			sum += (end - start) * (semiRegularLittleList[i]/total);
			semiRegularLittleList[i] = sum; // write that sum into return array.  no more need for tiny array
		}
		return semiRegularLittleList;
	}

	// get a number according to the normal distribution centred at 0, with std deviation 1
	// http://stackoverflow.com/questions/218060/random-gaussian-variables
	public static float NormalDistribution() {
		float u1 = UnityEngine.Random.value; // uniform(0,1) random doubles
		float u2 = UnityEngine.Random.value; // uniform(0,1) random doubles
		return Mathf.Sqrt(-2.0f * Mathf.Log(u1)) * Mathf.Cos(2 * PI * u2);
	}

	// tally up the REAL distances between an aggregate of points (like a polyline)
	public static float[] TallyRealDistances(Vector3[] trace) {
		float[] results = new float[trace.Length];
		for (int q=0; q<trace.Length; q++) {
			int prev = q-1;
			if (prev == trace.Length) prev = 0;
			// Index 0 measures from the last point back to the first, closing the loop.
			if (prev == -1) prev = trace.Length-1;
			results[q] = (trace[prev]-trace[q]).magnitude;
		}
		return results;
	}

}
