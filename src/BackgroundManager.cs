/*
 * Keeps nine background tiles in a 3x3 grid around the tile the man is on, so the background seems
 * endless. Loop_Background holds the tiles by slot, row by row from the top: 0–2 top, 3–5 middle,
 * 6–8 bottom, with slot 4 the centre. When Background reports that the man has left a trigger,
 * Rearrange_Background finds which neighbour slot he is now in. It moves the row and/or column
 * farthest from him to the opposite side, then renumbers the slots so that neighbour becomes the
 * centre. Each call leaves only the centre tile's CircleCollider2D enabled.
 */
using UnityEngine;

public class BackgroundManager : MonoBehaviour {
	public Transform tr_Man;
	/// <summary>
	/// Slot order must follow the 3x3 layout, because every case's move offsets and reassignments
	/// depend on it; exactly nine entries are indexed.
	/// </summary>
	public GameObject[] Loop_Background = new GameObject[9];
	/// <summary>
	/// Scratch copy of the slot array, so each case's reassignments read the old order rather than
	/// slots already overwritten in the same pass.
	/// </summary>
	GameObject[] temp_LB = new GameObject[9];
	public CircleCollider2D previous_cCollider;
	public CircleCollider2D cCollider;
	
	/// <summary>
	/// Spacing between neighbouring tile centres; half of it is the distance from the centre tile's
	/// position to its edges.
	/// </summary>
	float radius = 20f;
	
	public void Rearrange_Background(){
		
		
		Vector3 curPosition = Loop_Background[4].transform.position;
		// Stays 4 when the man is still inside the centre tile's bounds; then no case runs and the
		// same collider is disabled and re-enabled.
		int index = 4;
		float x_Pos = tr_Man.position.x; // 현재 진행상태
		float y_Pos = tr_Man.position.y; // 현재 진행상태
		
		// x_Left and y_Top are the left and top edges of the centre tile, assuming tiles are
		// radius wide. Example: centre at (0,0) gives x_Left = -10 and y_Top = 10, so the man at
		// (3, 11) falls in slot 1 and at (-12, -15) in slot 6.
		float x_Left = curPosition.x - radius*0.5f;
		float y_Top = curPosition.y + radius*0.5f;
		
		// Branches are tested in order and the first match wins; columns split at x_Left and
		// x_Left+radius, rows at y_Top and y_Top-radius.
		if(x_Pos < x_Left && y_Pos >= y_Top){ // 0
			index = 0;
		}else if(x_Pos >= x_Left && x_Pos < x_Left+radius && y_Pos >= y_Top){ // 1
			index = 1;
		}else if(x_Pos >= x_Left+radius && y_Pos >= y_Top){ // 2
			index = 2;
		}else if(x_Pos <= x_Left && y_Pos < y_Top && y_Pos >= y_Top-radius){ // 3
			index = 3;
		}else if(x_Pos >= x_Left+radius && y_Pos < y_Top && y_Pos >= y_Top-radius){ // 5
			index = 5;
		}else if(x_Pos < x_Left && y_Pos < y_Top-radius){ // 6
			index = 6;
		}else if(x_Pos >= x_Left && x_Pos < x_Left+radius && y_Pos <= y_Top-radius){ // 7
			index = 7;
		}else if(x_Pos >= x_Left+radius && y_Pos < y_Top-radius){ // 8
			index = 8;
		}

		// Captured before any tile moves, because every case positions the moved tiles relative to
		// the tile the man entered.
		Vector3 indexPosition = Loop_Background[index].transform.position;
		
		// The old centre's collider is turned off so only the new centre can raise the next exit
		// event.
		previous_cCollider = Loop_Background[4].GetComponent<CircleCollider2D>();
		previous_cCollider.enabled = false;
		
		// Corner cases move one row and one column (five tiles, and the shared corner tile gets
		// both offsets); edge cases move only the three tiles of the far row or column. Every
		// moved tile gets z = 1.
		switch(index){
		case 0:
			// Man went top-left: the right column (2,5,8) jumps one spacing left of slot 0's x and
			// the bottom row (6,7,8) one spacing above its y; tile 8 takes both offsets and
			// becomes the new top-left corner.
			Loop_Background[2].transform.position = new Vector3(indexPosition.x - radius,Loop_Background[2].transform.position.y,1f);
			Loop_Background[5].transform.position = new Vector3(indexPosition.x - radius,Loop_Background[5].transform.position.y,1f);
			Loop_Background[6].transform.position = new Vector3(Loop_Background[6].transform.position.x,indexPosition.y+radius,1f);
			Loop_Background[7].transform.position = new Vector3(Loop_Background[7].transform.position.x,indexPosition.y+radius,1f);
			Loop_Background[8].transform.position = new Vector3(indexPosition.x - radius,indexPosition.y+radius,1f);
			
			// After the moves the grid reads 8,6,7 / 2,0,1 / 5,3,4 from the top; copying first
			// lets the slots be rewritten into that order without losing references.
			System.Array.Copy(Loop_Background,temp_LB,Loop_Background.Length);
			Loop_Background[0] = temp_LB[8];
			Loop_Background[1] = temp_LB[6];
			Loop_Background[2] = temp_LB[7];
			Loop_Background[3] = temp_LB[2];
			Loop_Background[4] = temp_LB[0];
			Loop_Background[5] = temp_LB[1];
			Loop_Background[6] = temp_LB[5];
			Loop_Background[7] = temp_LB[3];
			Loop_Background[8] = temp_LB[4];
			break;
		case 1:
			// Example: with the centre at (0,0) and the man entering slot 1 at (0,20), the bottom
			// row at y = -20 moves to y = 40, and the old middle row becomes the bottom row.
			Loop_Background[6].transform.position = new Vector3(Loop_Background[6].transform.position.x,indexPosition.y+radius,1f);
			Loop_Background[7].transform.position = new Vector3(Loop_Background[7].transform.position.x,indexPosition.y+radius,1f);
			Loop_Background[8].transform.position = new Vector3(Loop_Background[8].transform.position.x,indexPosition.y+radius,1f);
			
			System.Array.Copy(Loop_Background,temp_LB,Loop_Background.Length);
			Loop_Background[0] = temp_LB[6];
			Loop_Background[1] = temp_LB[7];
			Loop_Background[2] = temp_LB[8];
			Loop_Background[3] = temp_LB[0];
			Loop_Background[4] = temp_LB[1];
			Loop_Background[5] = temp_LB[2];
			Loop_Background[6] = temp_LB[3];
			Loop_Background[7] = temp_LB[4];
			Loop_Background[8] = temp_LB[5];
			break;	
		case 2:
			Loop_Background[0].transform.position = new Vector3(indexPosition.x + radius,Loop_Background[0].transform.position.y,1f);
			Loop_Background[3].transform.position = new Vector3(indexPosition.x + radius,Loop_Background[3].transform.position.y,1f);
			Loop_Background[6].transform.position = new Vector3(indexPosition.x + radius,indexPosition.y+radius,1f);
			Loop_Background[7].transform.position = new Vector3(Loop_Background[7].transform.position.x,indexPosition.y+radius,1f);
			Loop_Background[8].transform.position = new Vector3(Loop_Background[8].transform.position.x,indexPosition.y+radius,1f);
			
			System.Array.Copy(Loop_Background,temp_LB,Loop_Background.Length);
			Loop_Background[0] = temp_LB[7];
			Loop_Background[1] = temp_LB[8];
			Loop_Background[2] = temp_LB[6];
			Loop_Background[3] = temp_LB[1];
			Loop_Background[4] = temp_LB[2];
			Loop_Background[5] = temp_LB[0];
			Loop_Background[6] = temp_LB[4];
			Loop_Background[7] = temp_LB[5];
			Loop_Background[8] = temp_LB[3];
			break;
		case 3:
			// Man went left: the right column is placed one spacing left of slot 3, and every slot
			// shifts one column right, so the moved column wraps into column 0.
			Loop_Background[2].transform.position = new Vector3(indexPosition.x - radius,Loop_Background[2].transform.position.y,1f);
			Loop_Background[5].transform.position = new Vector3(indexPosition.x - radius,Loop_Background[5].transform.position.y,1f);
			Loop_Background[8].transform.position = new Vector3(indexPosition.x - radius,Loop_Background[8].transform.position.y,1f);
			
			System.Array.Copy(Loop_Background,temp_LB,Loop_Background.Length);
			Loop_Background[0] = temp_LB[2];
			Loop_Background[1] = temp_LB[0];
			Loop_Background[2] = temp_LB[1];
			Loop_Background[3] = temp_LB[5];
			Loop_Background[4] = temp_LB[3];
			Loop_Background[5] = temp_LB[4];
			Loop_Background[6] = temp_LB[8];
			Loop_Background[7] = temp_LB[6];
			Loop_Background[8] = temp_LB[7];
			
			break;
		case 5:
			Loop_Background[0].transform.position = new Vector3(indexPosition.x + radius,Loop_Background[0].transform.position.y,1f);
			Loop_Background[3].transform.position = new Vector3(indexPosition.x + radius,Loop_Background[3].transform.position.y,1f);
			Loop_Background[6].transform.position = new Vector3(indexPosition.x + radius,Loop_Background[6].transform.position.y,1f);
			
			System.Array.Copy(Loop_Background,temp_LB,Loop_Background.Length);
			Loop_Background[0] = temp_LB[1];
			Loop_Background[1] = temp_LB[2];
			Loop_Background[2] = temp_LB[0];
			Loop_Background[3] = temp_LB[4];
			Loop_Background[4] = temp_LB[5];
			Loop_Background[5] = temp_LB[3];
			Loop_Background[6] = temp_LB[7];
			Loop_Background[7] = temp_LB[8];
			Loop_Background[8] = temp_LB[6];
			break;
		case 6:
			// Mirror of case 0 at the bottom-left: the top row goes one spacing below slot 6's y,
			// the right column to its left, and tile 2 takes both offsets.
			Loop_Background[0].transform.position = new Vector3(Loop_Background[0].transform.position.x,indexPosition.y - radius,1f);
			Loop_Background[1].transform.position = new Vector3(Loop_Background[1].transform.position.x,indexPosition.y - radius,1f);
			Loop_Background[2].transform.position = new Vector3(indexPosition.x - radius,indexPosition.y - radius,1f);
			Loop_Background[5].transform.position = new Vector3(indexPosition.x - radius,Loop_Background[5].transform.position.y,1f);
			Loop_Background[8].transform.position = new Vector3(indexPosition.x - radius,Loop_Background[8].transform.position.y,1f);
		
			System.Array.Copy(Loop_Background,temp_LB,Loop_Background.Length);
			Loop_Background[0] = temp_LB[5];
			Loop_Background[1] = temp_LB[3];
			Loop_Background[2] = temp_LB[4];
			Loop_Background[3] = temp_LB[8];
			Loop_Background[4] = temp_LB[6];
			Loop_Background[5] = temp_LB[7];
			Loop_Background[6] = temp_LB[2];
			Loop_Background[7] = temp_LB[0];
			Loop_Background[8] = temp_LB[1];
			break;
		case 7:
			// The top row moves one spacing below slot 7; rows shift up so the old middle row
			// becomes the top.
			Loop_Background[0].transform.position = new Vector3(Loop_Background[0].transform.position.x,indexPosition.y - radius,1f);
			Loop_Background[1].transform.position = new Vector3(Loop_Background[1].transform.position.x,indexPosition.y - radius,1f);
			Loop_Background[2].transform.position = new Vector3(Loop_Background[2].transform.position.x,indexPosition.y - radius,1f);
			
			System.Array.Copy(Loop_Background,temp_LB,Loop_Background.Length);
			Loop_Background[0] = temp_LB[3];
			Loop_Background[1] = temp_LB[4];
			Loop_Background[2] = temp_LB[5];
			Loop_Background[3] = temp_LB[6];
			Loop_Background[4] = temp_LB[7];
			Loop_Background[5] = temp_LB[8];
			Loop_Background[6] = temp_LB[0];
			Loop_Background[7] = temp_LB[1];
			Loop_Background[8] = temp_LB[2];
			
			break;
		case 8:
			// Tile 0 becomes the new bottom-right corner, while the rest of the top row moves down
			// and the rest of the left column moves right.
			Loop_Background[0].transform.position = new Vector3(indexPosition.x + radius,indexPosition.y - radius,1f);
			Loop_Background[1].transform.position = new Vector3(Loop_Background[1].transform.position.x,indexPosition.y - radius,1f);
			Loop_Background[2].transform.position = new Vector3(Loop_Background[2].transform.position.x,indexPosition.y - radius,1f);
			Loop_Background[3].transform.position = new Vector3(indexPosition.x + radius,Loop_Background[3].transform.position.y,1f);
			Loop_Background[6].transform.position = new Vector3(indexPosition.x + radius,Loop_Background[6].transform.position.y,1f);
			
			System.Array.Copy(Loop_Background,temp_LB,Loop_Background.Length);
			Loop_Background[0] = temp_LB[4];
			Loop_Background[1] = temp_LB[5];
			Loop_Background[2] = temp_LB[3];
			Loop_Background[3] = temp_LB[7];
			Loop_Background[4] = temp_LB[8];
			Loop_Background[5] = temp_LB[6];
			Loop_Background[6] = temp_LB[1];
			Loop_Background[7] = temp_LB[2];
			Loop_Background[8] = temp_LB[0];
			break;
		}
		
		// Slot 4 now holds the tile the man entered, and enabling its collider arms the exit check
		// for the next move.
		cCollider = Loop_Background[4].GetComponent<CircleCollider2D>();
		cCollider.enabled = true;
	
	}
}
