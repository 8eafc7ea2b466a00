/*
 * Picks a spawn platform from the children of the object tagged "objectBase", read as a 3x3 grid
 * in child order. GetOptimusPosition counts opposing players near each platform into MatrixDates,
 * spreads each count along the outer ring with weight falling by one per step, and returns the
 * corner with the lowest score. GetStartPoint instead returns the first or last child by the local
 * player's team. Start must run first, because ObjectBase and SpawnPointsVector are filled there.
 */
using UnityEngine;


public class Spawn : MonoBehaviour {

	public Transform [] SpawnPointsVector;

	GameObject ObjectBase;

	/// <summary>
	/// Visited flags for a single spread in IterationMatrix, recreated for each source cell.
	/// </summary>
	int [][] Mat;
	/// <summary>
	/// Marks which cells get scanned; the centre is 0, so it gets -1 instead of an enemy count.
	/// </summary>
	int [][] MatrixOnes = new int[3][] { new int[3] {1,1,1}, new int[3] {1,0,1}, new int[3] {1,1,1}};
	/// <summary>
	/// Per-cell danger scores, rewritten on every GetOptimusPosition call.
	/// </summary>
	public int [][] MatrixDates = new int[3][] { new int[3] {1,1,1}, new int[3] {1,0,1}, new int[3] {1,1,1}};

	public float RadiusDetection =83;

	int rowMask =1;
	int columnMask=1;

	// Use this for initialization
	void Start () {
		ObjectBase = GameObject.FindGameObjectWithTag ("objectBase");

		int con = 0;

		SpawnPointsVector = new Transform[ObjectBase.transform.childCount];
		foreach (Transform platform in ObjectBase.transform) {
			SpawnPointsVector [con] = platform;
			con++;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}


    public Transform GetStartPoint() {
        int _teamLayer = 8;
        // If several entries are local, the last one decides; with none, the layer stays 8 and the
        // first point is returned.
        foreach (DictionaryServerTable _value in RegisterPlayers.serverTableContent) {
            if (_value.Islocalplayer) {
                if (_value.IdentifierTeam) {
                    _teamLayer = 8;
                } else {
                    _teamLayer = 9;
                }
            }
        }

        if (_teamLayer == 8) {
            return SpawnPointsVector[0];
        } else {
            return SpawnPointsVector[SpawnPointsVector.Length - 1];
        }
    }

	public Transform GetOptimusPosition(){

		int con = 0;
		// Rebuilt on each call so indexes follow the current children, in the order
		// ForeachObjectDetection walks them.
		SpawnPointsVector = new Transform[ObjectBase.transform.childCount];
		foreach (Transform platform in ObjectBase.transform) {
			SpawnPointsVector [con] = platform;
			con++;
		}
			
		// Counts must be written before they are spread, and the spread must finish before a
		// corner is chosen.
		ForeachObjectDetection (ObjectBase);
		UpdateMatrixDates ();
		return SpawnPoint ();
	}
	void UpdateMatrixDates(){
		int _value = 0;
		for (int _row = 0; _row < MatrixDates.Length; _row++) {
			for (int _column = 0; _column < MatrixDates.Length; _column++) {
				if (MatrixDates [_row] [_column] > 0) {
					// The spread uses the value from before doubling; cells change in place in
					// row-major order, so a cell raised by an earlier spread starts from its
					// raised value.
					_value = MatrixDates [_row] [_column];
					MatrixDates [_row] [_column] += MatrixDates [_row] [_column];
					Mat = new int[3][]{ new int[3]{ 0, 0, 0 }, new int[3]{ 0, 0, 0 }, new int[3]{ 0, 0, 0 } };
					Mat [_row] [_column] = 1;
					IterationMatrix (_value, _row, _column, Mat);
				}
			}
		}
	}

	/// <summary>
	/// Walks the outer ring depth-first: corners step to their two adjacent edge cells and edge
	/// cells to their two adjacent corners, so the centre is never reached. Each step adds one less
	/// than the value it arrived with, and Matrix stops a cell being added twice from one source.
	/// For example, 3 at (0,0) adds 2 to (1,0) and (0,1), then 1 to (2,0) and (0,2).
	/// </summary>
	void IterationMatrix(int _value, int _row, int _column, int[][] Matrix){
		// A value of 1 spreads nothing, which ends the recursion.
		if (_value-1==0) {
			return;
		}

		if (_row==1) {
			if (Matrix [0][_column]==0) {
				MatrixDates [0] [_column] += (_value-1);
				Matrix [0][_column] = 1;
				IterationMatrix (_value-1, 0, _column, Matrix);
			}
			if (Matrix [2][_column]==0) {
				MatrixDates [2] [_column] += (_value-1);
				Matrix [2][_column] = 1;
				IterationMatrix (_value-1, 2, _column, Matrix);
			}
		} else if (_column==1) {
			if (Matrix [_row][0]==0) {
				MatrixDates [_row] [0] += (_value-1);
				Matrix [_row][0] = 1;
				IterationMatrix (_value-1, _row, 0, Matrix);
			}
			if (Matrix [_row][2]==0) {
				MatrixDates [_row] [2] += (_value-1);
				Matrix [_row][2] = 1;
				IterationMatrix (_value-1, _row, 2, Matrix);
			}
		} else {
			if (Matrix [1][_column]==0) {
				MatrixDates [1] [_column] += (_value-1);
				Matrix [1][_column] = 1;
				IterationMatrix (_value-1, 1, _column, Matrix);
			}
			if (Matrix [_row][1]==0) {
				MatrixDates [_row] [1] += (_value-1);
				Matrix [_row][1] = 1;
				IterationMatrix (_value-1, _row, 1, Matrix);
			}
		}
	}

	Transform SpawnPointBegin(GameObject _player){

		if (GetComponent<Identifier> ().IdentifierTeam) {
			return SpawnPointsVector [0];
		} else {
			return SpawnPointsVector [SpawnPointsVector.Length - 1];
		}
			
	}

	Transform SpawnPoint(){
		int posMinorValue=0;
		int posRow=0;
		int posColumn=0;

		for (int _row = 0; _row < MatrixDates [0].Length; _row++) {
			for (int _column = 0; _column < MatrixDates [0].Length; _column++) {
				// (0,0) seeds the minimum and only a strictly lower score replaces it, so ties
				// keep the earlier corner; the inner check allows only corners, e.g. corner scores
				// 4, 2, 6, 2 give (0,2).
				if ((_row==0 &&_column ==0) || MatrixDates [_row] [_column]<posMinorValue) {
					if (_row!=1 && _column!=1) {
						posMinorValue = MatrixDates [_row] [_column];
						posRow = _row;
						posColumn = _column;
					}
				}
			}
		}

		return SpawnPointsVector[ConvertMatrixToVector(posRow,posColumn)];
	}

	/// <summary>
	/// Counts cells in row-major order up to the target, giving row*3+column; (2,0) gives 6.
	/// </summary>
	int ConvertMatrixToVector(int _row, int _column){
		bool found = false;
		int _countVector = 0;
		for (int row = 0; row <MatrixDates.Length ; row++) {
			for (int column = 0; column < MatrixDates.Length; column++) {
				if (row == _row && column == _column) {
					found = true;
					break;
				}
				_countVector++;
			}
			if (found) {
				break;
			}
		}
		return _countVector;
	}

	void ForeachObjectDetection(GameObject _objectBase){
		int _row = 0, _column = 0;
		// Children fill the grid row by row, three per row.
		foreach (Transform _platform in _objectBase.transform) {
			if (MatrixOnes [_row] [_column] == 1) {
				MatrixDates [_row] [_column] = SearchEnemys (_platform);
			} else {
				MatrixDates [_row] [_column] = -1;
			}
			_column++;

			if (_column == MatrixOnes [0].Length) {
				_column = 0;
				_row++;
			}
			
		}
	}

	int SearchEnemys(Transform _objetDetection){
		int _count = 0;

		// With the team flag set, players on layer 9 count as enemies; otherwise those on layer 8.
		if (GetComponent<ActiveCameraPlayerMid> ().IdentifierTeam) {
			GameObject[] player_list = GameObject.FindGameObjectsWithTag ("Player");
			GameObject[] enemigos = new GameObject[player_list.Length];

			int _countEnemys = 0;

			for (int i = 0; i < player_list.Length; i++) {
				if (player_list [i].layer == 9 && player_list [i]!= null) {
					enemigos [_countEnemys] = player_list [i];
					_countEnemys++;
				}
			}

            
            Debug.Log(_objetDetection);
            // Unfilled slots at the end of enemigos stay null and are skipped.
            for (int i = 0; i < enemigos.Length; i++) {
				if (enemigos [i]!= null && Vector3.Distance (enemigos [i].transform.position,_objetDetection.transform.position)<RadiusDetection) {
					_count++;
				}
			}
		} else if(GetComponent<ActiveCameraPlayerMid>().IdentifierTeam==false){
			GameObject[] player_list = GameObject.FindGameObjectsWithTag ("Player");
			GameObject[] enemigos = new GameObject[player_list.Length];

			int _countEnemys = 0;

			for (int i = 0; i < player_list.Length; i++) {
				if (player_list [i].layer == 8 && player_list [i]!= null) {
					enemigos [_countEnemys] = player_list [i];
					_countEnemys++;
				}
			}
			for (int i = 0; i < enemigos.Length; i++) {
				if (enemigos [i]!= null && Vector3.Distance (enemigos [i].transform.position, _objetDetection.position)<RadiusDetection) {
					_count++;
				}
			}
		}
		Debug.Log ("count "+_count);
		return _count;
	}

}
