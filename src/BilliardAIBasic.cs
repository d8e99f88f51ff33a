/*
 * Implements a simple computer player. BallPlaceRecommend returns a random point inside the
 * allowed bounds. RecommendShot sphere-casts from the cue ball toward each target ball of the
 * current player's family. For each target it reaches directly, it fans out sampled aims and
 * records where the target is struck and whether a cast along the target's estimated path meets a
 * pocket. It then scores every sample, converts the best one into a force vector, and falls back
 * to a random shot when no sample was found.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

class BilliardAIBasic : IBilliardAI {

    public BilliardAIBasic() {
    }



    public Vector3 BallPlaceRecommend(BallPlaceMeta meta) {
        // Adds a random offset of up to twice the extent to the minimum edge, so x and z cover the
        // whole box. For example, center 0 and extent 1 give -1 to 1, while y stays at the center
        // height.
        Vector3 baseplace = new Vector3(
            meta.OKPlaceBounds.center.x - meta.OKPlaceBounds.extents.x + UnityEngine.Random.Range(0f, meta.OKPlaceBounds.extents.x * 2),
            meta.OKPlaceBounds.center.y,
            meta.OKPlaceBounds.center.z - meta.OKPlaceBounds.extents.z + UnityEngine.Random.Range(0f, meta.OKPlaceBounds.extents.z * 2)
         );
        return baseplace;
    }

    public ShotRecommendation RecommendShot(ShotTakeMetaAI meta) {
        List<ShotScanProfile> bestProfilesFound = new List<ShotScanProfile>();
        // Every cast uses this radius, so each cast sweeps the width of a ball rather than a thin
        // line.
        float radiusOfBall = .0325f;
        // Skill 1 gives 25 samples and skill 0.5 gives floor(12.5) = 12; a skill below 0.04 gives
        // 0 samples, which leads to the random fallback.
        int numExamples = Mathf.FloorToInt(25 * meta.skillLevel);
        // First throws if ballsInPlay has no cue ball.
        Vector3 cueBallPos = meta.ballsInPlay.First(b => b.ballDesignation == BilliardBallDesignation.CUE_BALL).transform.position;
        BilliardBall[] targetBalls = BilliardRules.GetTargetBallsForCurrentPlayer(meta.ballsInPlay, meta.assignedToCurrent);

        foreach (BilliardBall targetBall in targetBalls) {
            Vector3 targetBallPos = targetBall.transform.position;
            Vector3 toTarget = targetBallPos - cueBallPos;
            Ray ray = new Ray(cueBallPos, toTarget);
            RaycastHit fromCueBall;
            Physics.SphereCast(ray, radiusOfBall, out fromCueBall);
            // A target is sampled only when it is the first thing the straight cast hits; blocked
            // targets are skipped.
            if (fromCueBall.collider && targetBall.gameObject == fromCueBall.collider.gameObject) {
                Debug.DrawRay(cueBallPos, toTarget, Color.green, 5f);
                //we hit our target ball, where will we hit it and will it land in a hole?
                for (int i = 0; i < numExamples; i++) {
                    ShotScanProfile profile = new ShotScanProfile();
                    profile.targetBall = targetBall;
                    float rayWidthInDegrees = .5f / meta.skillLevel;
                    // Each step is 0.5/skill degrees and the fan runs from -step*n/2 to
                    // step*(n/2-1). At skill 1 that is -6.25° to +5.75° in 0.5° steps, so the
                    // total spread stays about 12.5° at any skill while higher skill samples more
                    // finely.
                    Vector3 mutatedDirTowardsTarget = Quaternion.AngleAxis((-rayWidthInDegrees * numExamples) / 2 + (rayWidthInDegrees * i), Vector3.up) * toTarget;

                    Ray mutatedRay = new Ray(cueBallPos, mutatedDirTowardsTarget.normalized * 10);
                    RaycastHit fromMutatedRay;
                    Physics.SphereCast(mutatedRay, radiusOfBall, out fromMutatedRay);

                    //distance and direction we hit the target ball
                    Vector3 directionFromCueBallToTargetBall = -(fromMutatedRay.normal) + (mutatedDirTowardsTarget);

                    if (fromMutatedRay.collider && targetBall.gameObject == fromMutatedRay.collider.gameObject) {
                        Debug.DrawRay(cueBallPos, mutatedDirTowardsTarget.normalized * fromMutatedRay.distance, Color.blue, 1f);
                        // This is the cue ball's centre at the moment of contact along the sampled
                        // aim.
                        profile.impactPoint = cueBallPos + mutatedDirTowardsTarget.normalized * fromMutatedRay.distance;

                        Ray fromTargetBall = new Ray(targetBallPos, directionFromCueBallToTargetBall.normalized * 5);
                        RaycastHit toPocket;
                        Physics.SphereCast(fromTargetBall, radiusOfBall, out toPocket);
                        // A pocket counts only if the first collider the target's cast meets
                        // carries a BilliardPocket.
                        if (toPocket.collider && toPocket.collider.gameObject.GetComponent<BilliardPocket>()) {
                            Debug.DrawRay(targetBall.transform.position, directionFromCueBallToTargetBall.normalized * toPocket.distance, Color.white, 1f);
                            profile.didTargetHitPocket = true;
                            profile.targetPocket = toPocket.collider.gameObject.GetComponent<BilliardPocket>();
                        } else {
                            profile.didTargetHitPocket = false;
                            Debug.DrawRay(targetBall.transform.position, directionFromCueBallToTargetBall.normalized * toPocket.distance, Color.red, 1f);
                        }
                        // This is stored even on a miss; if the cast hit nothing, the default
                        // RaycastHit distance is 0.
                        profile.distanceFromTargetToHole = toPocket.distance;
                        profile.distanceFromCueballToTarget = fromMutatedRay.distance;
                        // Only the normalized form is used later, so the shot is fired along the
                        // sampled aim and the length here does not matter.
                        profile.direction = (mutatedDirTowardsTarget.normalized) * toPocket.distance;
                        profile.normal = fromMutatedRay.normal;
                        bestProfilesFound.Add(profile);
                    } else {
                        Debug.DrawRay(cueBallPos, mutatedDirTowardsTarget * fromMutatedRay.distance, Color.red, 1f);
                    }
                }
            }
        }

        ShotScanProfile profileResult = new ShotScanProfile();
        if (bestProfilesFound.Count() > 0) {
            Dictionary<ShotScanProfile, float> profileScores = new Dictionary<ShotScanProfile, float>();
            profileResult = bestProfilesFound[0];
            foreach (ShotScanProfile profile in bestProfilesFound) {
                profileScores[profile] = GetShotProfilePreferenceScore(profile);
            }
            float magicForceMultiplier = 75f;
            // Picks a profile with the highest score; on a tie, whichever entry the dictionary
            // enumerates first wins.
            profileResult = profileScores.FirstOrDefault(x => x.Value == profileScores.Values.Max()).Key;
            Vector3 hitTargetVector = profileResult.direction.normalized;
            // A pocketable shot with distances 1 and 0.5 gives (2.5 + 0.85) * 75 = 251.25; a
            // non-pocketable shot uses 130. The force never drops below 30, and a break shot is
            // then multiplied by 1.5.
            float amount = Mathf.Max(30, profileResult.didTargetHitPocket ? (profileResult.distanceFromCueballToTarget * 2.5f + profileResult.distanceFromTargetToHole * 1.7f) * magicForceMultiplier : 130);
            if (meta.phase == BilliardGamePhase.BREAK_SHOT) {
                float breakShotMultiplier = 1.5f;
                amount *= breakShotMultiplier;
            }
            Vector3 analyzedForceVector = profileResult.direction.normalized * amount;
            return new ShotRecommendation(analyzedForceVector, profileResult);
        } else {
            // The integer Range overloads give whole degrees from 0 to 359 and a strength from 50
            // to 99. The returned profile is the empty one created above.
            Vector3 randomDirection = Quaternion.AngleAxis(UnityEngine.Random.Range(0, 360), Vector3.up) * Vector3.right;
            float randomStrength = UnityEngine.Random.Range(50, 100);
            Vector3 outVector = randomDirection * randomStrength;
            return new ShotRecommendation(outVector, profileResult);
        }
    }

    /// <summary>
    /// The score is +100 for a pocketed target, minus the cue-to-target distance, minus twice the
    /// target-to-pocket distance, plus the angle between the aim and the hit normal. For example,
    /// 100 - 1 - 2*0.5 + 150° = 248.
    /// </summary>
    private static float GetShotProfilePreferenceScore(ShotScanProfile profile) {
        float score = 0f;
        if (profile != null && profile.didTargetHitPocket) {
            score += 100;
        }
        score -= profile.distanceFromCueballToTarget;
        score -= profile.distanceFromTargetToHole * 2;
        float angleBounce = Vector3.Angle(profile.direction.normalized, profile.normal.normalized);
        score += angleBounce;
        return score;
    }
}
