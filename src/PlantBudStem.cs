/*
 * Builds a plant's stem as a graph of nodes, with the routine chosen by BuildRoutineVersion. Each
 * new node sits one stride along its parent's heading, and each step shrinks stride and thickness
 * by Efficiency. The heading bends by an accumulated rotation rate with random wiggle and is
 * pulled toward preferredOrientation. Side stems start only below MaxBudOrder. Version 1 recurses
 * depth-first and branches by chance. Version 2 also grows a root and extends every stem
 * breadth-first through a queue, branching when an accumulator reaches 1.
 */
using System.Collections.Generic;
using UnityEngine;

public static class PlantBudStem {
	public static PlantStem InitStem(PlantRoot myRoot) {
		// Only the value 1 uses the recursive routine, and every other value goes to version 2.
		if (myRoot.ThePlantProperties.BuildRoutineVersion == 1) {
			return InitStemVer1(myRoot);
		}

		return InitStemVer2(myRoot);
	}

	public static PlantStem InitStemVer2(PlantRoot myRoot) {
		// Mathf.Sign returns 1 for 0, so a flat surface gives -1. Example: SurfaceAngle 20,
		// Uprightedness 0.5 and startAngle 10 give projectDirection -1 and rotationAngle 0.5·20 +
		// 10·1 = 20.
		var projectDirection = -Mathf.Sign(myRoot.SurfaceAngle);
		var rotationAngle = (1 - myRoot.ThePlantProperties.Uprightedness) * myRoot.SurfaceAngle + myRoot.ThePlantProperties.startAngle * -projectDirection;

		var stem = new PlantStem();

		// Stem
		var firstNode = new PlantStemNode
				(
					myRoot.ThePlantProperties,
					stem, // stem
					Vector3.forward * 20f, // position
					Quaternion.Euler(0f, 0f, rotationAngle), // rotation
					Quaternion.Euler(0f, 0f, myRoot.ThePlantProperties.angleDeviationStemMin * projectDirection), // rotation rate
					myRoot.ThePlantProperties.stemThickness, // thickness
					myRoot.ThePlantProperties.sizeStemBase, // stride
					0, // order
					0, //depth
					0f // offshoot accumulation
				);
		stem.AddNode(firstNode);

		// Root
		var rootTrunkProperties = myRoot.ThePlantProperties.GenerateRootProperties();
		// The root hangs off the first node as an IsRoot sub-stem. It is turned 180 degrees from
		// the stem and has no curl, and its accumulator starts at 0.99 so that it branches on its
		// second step.
		var rootStem = new PlantStem { IsRoot = true };
		firstNode.AddSubStem(rootStem);
		var rootNode = new PlantStemNode
				(
					rootTrunkProperties,
					rootStem, // stem
					Vector3.forward * 20f, // position
					Quaternion.Euler(0f, 0f, 180f + rotationAngle), // rotation
					Quaternion.Euler(0f, 0f, 0f), // rotation rate
					myRoot.ThePlantProperties.stemThickness, // thickness
					myRoot.ThePlantProperties.sizeStemBase, // stride
					0, // order
					0, //depth
					0.99f // offshoot accumulation
				);
		rootStem.AddNode(rootNode);

		var queue = new Queue<PlantStemNode>();
		queue.Enqueue(firstNode);
		queue.Enqueue(rootNode);

		// Each dequeued node yields at most one successor plus the first node of any new sub-stem,
		// so all stems grow a step at a time. The loop ends because depth rises by one per step.
		while (queue.Count != 0) {
			var nodeToExtend = queue.Dequeue();
			// Successors from ExtendStemNode join their stem here. Nodes added at creation, namely
			// the first stem node, the root node and sub-stem starts, are skipped by the Contains
			// check.
			if (!nodeToExtend.MyStem.Nodes.Contains(nodeToExtend)) {
				nodeToExtend.MyStem.AddNode(nodeToExtend);
			}
			var newNode = ExtendStemNode(nodeToExtend);

			if (newNode == null) {
				continue;
			}

			queue.Enqueue(newNode);
			for (int i = 0; i < newNode.SubStems.Count; i++) {
				if (newNode.SubStems[i].Nodes.Count > 0) {
					queue.Enqueue(newNode.SubStems[i].Nodes[0]);
				}
			}
		}

		return stem;
	}

	public static PlantStemNode ExtendStemNode(PlantStemNode nodeToExtend) {
		// A node at MaxBudDepth gets no successor, so with 70 the deepest node has depth 70.
		if (nodeToExtend.Depth >= nodeToExtend.MyPlantProperties.MaxBudDepth) {
			return null;
		}

		// With Efficiency 0.98, a stride of 1 and thickness of 1.5 become 0.98 and 1.47 on the
		// next node.
		Vector3 pos = nodeToExtend.Position + nodeToExtend.Rotation * Vector3.up * nodeToExtend.Stride;
		Quaternion rotation = nodeToExtend.RotationRate * nodeToExtend.Rotation;
		float thickness = nodeToExtend.Thickness * nodeToExtend.MyPlantProperties.Efficiency;
		float stride = nodeToExtend.Stride * nodeToExtend.MyPlantProperties.Efficiency;

		// Below StepsBeforeBranch the accumulator is carried unchanged. After that it resets to 0
		// once it has reached 1, and otherwise grows by a random amount between OffshootAccumMin
		// and OffshootAccumMax.
		float offshootAccum = (nodeToExtend.MyPlantProperties.StepsBeforeBranch > nodeToExtend.Depth) ?
				nodeToExtend.OffshootAccumulation :
				nodeToExtend.OffshootAccumulation >= 1 ?
						0f :
						nodeToExtend.OffshootAccumulation + Random.Range(nodeToExtend.MyPlantProperties.OffshootAccumMin, nodeToExtend.MyPlantProperties.OffshootAccumMax);

		// The test reads the parent's accumulator, so the branch happens on the same step that
		// resets the value. For the root, 0.99 grows to at least 1.04, and the next step branches.
		var shouldOffshoot = nodeToExtend.Order < nodeToExtend.MyPlantProperties.MaxBudOrder && nodeToExtend.OffshootAccumulation >= 1;

		// The root's scale of 0.05 pulls each step slightly toward 180 degrees, which turns
		// Vector3.up straight down.
		rotation = Quaternion.Lerp(rotation, Quaternion.Euler(0f, 0f, nodeToExtend.MyPlantProperties.preferredOrientation), nodeToExtend.MyPlantProperties.preferredOrientationScale);
		PlantStemNode newNode = new PlantStemNode(
				nodeToExtend.MyPlantProperties, nodeToExtend.MyStem,
				pos, rotation, Quaternion.Euler(0, 0, Random.Range(-nodeToExtend.MyPlantProperties.wiggliness, nodeToExtend.MyPlantProperties.wiggliness)) * nodeToExtend.RotationRate,
				thickness,
				stride,
				nodeToExtend.Order, nodeToExtend.Depth + 1,
				offshootAccum
		);

		if (shouldOffshoot) {
			// Any offshoot type other than these two leaves the angle at 0.
			float offshootAngle = 0f;
			switch (nodeToExtend.MyPlantProperties.offshootAngleType) {
			case OffshootAngleType.OppositeCurve:
				offshootAngle = -Mathf.Sign(MathHelpers.AngleForceToPlusMinus180(nodeToExtend.RotationRate.eulerAngles.z)) * nodeToExtend.MyPlantProperties.angleDeviationOffshootMin;
				break;
			case OffshootAngleType.RandomChoice:
				offshootAngle = Mathf.Sign(Random.value - 0.5f) * nodeToExtend.MyPlantProperties.angleDeviationOffshootMin;
				break;
			}
			// The main stem turns by angleDeviationMainAtBranch away from the side the branch
			// leaves on.
			newNode.Rotation = Quaternion.Euler(0, 0, -Mathf.Sign(offshootAngle) * nodeToExtend.MyPlantProperties.angleDeviationMainAtBranch) * newNode.Rotation;

			PlantStem subStem = new PlantStem();
			newNode.AddSubStem(subStem);
			// The branch starts one unit further along z, one order higher and with a zero
			// accumulator. It keeps the parent's rotation rate when the offshoot sign matches the
			// sign of that quaternion's z component, and uses its inverse otherwise.
			PlantStemNode subnode = new PlantStemNode(
					nodeToExtend.MyPlantProperties, subStem,
					pos + Vector3.forward, Quaternion.Euler(0, 0, offshootAngle) * rotation,
					(Mathf.Sign(offshootAngle) == Mathf.Sign(nodeToExtend.RotationRate.z)) ? nodeToExtend.RotationRate : Quaternion.Inverse(nodeToExtend.RotationRate),
					thickness,
					stride,
					nodeToExtend.Order + 1, nodeToExtend.Depth + 1,
					0f
			);
			subStem.AddNode(subnode);
		}

		return newNode;
	}

	public static PlantStem InitStemVer1(PlantRoot myRoot) {
		// The curl direction is random here instead of coming from the surface angle.
		float projectDirection = (Random.value < 0.5f) ? -1 : 1;

		PlantStem stem = new PlantStem();
		PlantStemNode firstNode = new PlantStemNode(myRoot.ThePlantProperties, stem, // stem
				Vector3.zero, // position
				Quaternion.Euler(0f, 0f, myRoot.ThePlantProperties.startAngle * -projectDirection), // rotation
				Quaternion.Euler(0f, 0f, myRoot.ThePlantProperties.angleDeviationStemMin * projectDirection), // rotation rate
				myRoot.ThePlantProperties.stemThickness, // thickness
				myRoot.ThePlantProperties.sizeStemBase, // stride
				0, // order
				0, //depth
				0f // offshoot accumulation
		);
		stem.AddNode(firstNode);
		return InitVer1(myRoot, ref stem, firstNode);
	}

	/// <summary>
	/// Each call appends one node and recurses while the previous depth is below MaxBudDepth, so
	/// the last node has depth MaxBudDepth + 1. A sub-stem is grown to its end before it is
	/// attached and before the main stem continues.
	/// </summary>
	static PlantStem InitVer1(PlantRoot myRoot, ref PlantStem myStemSoFar, PlantStemNode lastNode) {
		Vector3 pos = lastNode.Position + lastNode.Rotation * Vector3.up * lastNode.Stride;
		Quaternion rotation = lastNode.RotationRate * lastNode.Rotation;
		float thickness = lastNode.Thickness * myRoot.ThePlantProperties.Efficiency;
		float stride = lastNode.Stride * myRoot.ThePlantProperties.Efficiency;

		rotation = Quaternion.Lerp(rotation, Quaternion.Euler(0, 0, myRoot.ThePlantProperties.preferredOrientation), myRoot.ThePlantProperties.preferredOrientationScale);

		PlantStemNode newNode = new PlantStemNode(lastNode.MyPlantProperties, myStemSoFar, pos, rotation, Quaternion.Euler(0, 0, Random.Range(-myRoot.ThePlantProperties.wiggliness, myRoot.ThePlantProperties.wiggliness)) * lastNode.RotationRate, thickness, stride, lastNode.Order, lastNode.Depth + 1, 0f);
		myStemSoFar.AddNode(newNode);

		if (lastNode.Depth < myRoot.ThePlantProperties.MaxBudDepth) {
			// Only ChanceOfShoot[0] is read; an empty array throws IndexOutOfRangeException here.
			if (lastNode.Order < myRoot.ThePlantProperties.MaxBudOrder && Random.value < myRoot.ThePlantProperties.ChanceOfShoot[0]) {

				float offshootAngle = 0f;
				switch (myRoot.ThePlantProperties.offshootAngleType) {
				case OffshootAngleType.OppositeCurve:
					offshootAngle = -Mathf.Sign(MathHelpers.AngleForceToPlusMinus180(lastNode.RotationRate.eulerAngles.z)) * myRoot.ThePlantProperties.angleDeviationOffshootMin;
					break;
				case OffshootAngleType.RandomChoice:
					offshootAngle = Mathf.Sign(Random.value - 0.5f) * myRoot.ThePlantProperties.angleDeviationOffshootMin;
					break;
				}

				// Parent thickness 1.5 with Efficiency 0.98 gives 1.323 for the main node and
				// 1.029 for the branch.
				newNode.Thickness *= 0.9f;

				PlantStem subStem = new PlantStem();
				thickness = lastNode.Thickness * myRoot.ThePlantProperties.Efficiency * 0.7f;
				PlantStemNode subNode = new PlantStemNode(myRoot.ThePlantProperties, subStem, pos + Vector3.forward, Quaternion.Euler(0, 0, offshootAngle) * rotation, (Mathf.Sign(offshootAngle) == Mathf.Sign(lastNode.RotationRate.z)) ? lastNode.RotationRate : Quaternion.Inverse(lastNode.RotationRate), thickness, stride, lastNode.Order + 1, lastNode.Depth + 1, 0f);
				subStem.AddNode(subNode);
				subStem = InitVer1(myRoot, ref subStem, subNode);
				newNode.AddSubStem(subStem);
			}
			myStemSoFar = InitVer1(myRoot, ref myStemSoFar, newNode);
		}

		return myStemSoFar;
	}
}
