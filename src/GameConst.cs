/*
 * Holds one compile-time integer constant, USERID, for use across the game code.
 */
using UnityEngine;

public class GameConst {
	public	const	int				USERID = 216;
}
