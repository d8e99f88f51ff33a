using UnityEngine;

public enum BilliardPlayer {
	ONE, TWO
}
