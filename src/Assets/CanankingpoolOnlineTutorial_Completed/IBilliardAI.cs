/*
 * Contract for a computer opponent: choose a shot from the given metadata, and choose where to
 * place a ball.
 */
using UnityEngine;

public interface IBilliardAI {

	ShotRecommendation RecommendShot(ShotTakeMetaAI meta);
	Vector3 BallPlaceRecommend(BallPlaceMeta meta);

}
