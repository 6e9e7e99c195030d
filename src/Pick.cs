/*
 * Turns touch input on the board into piece selection, dragging and item use. A press converts the
 * screen point into a grid cell through the ground camera and the static _startPos and _startSize.
 * It then either applies a pending item or selects the piece in that cell. Drags go to the
 * selected piece, and release clears the selection.
 */
using UnityEngine;

public class Pick : MonoBehaviour {
	
	[SerializeField]
	private GameObject ground;			//地面の座標移動
	private float blockInterval;			//ブロックの間隔
	private float rateBlockInterval;		//ブロックの間隔リング
	
	private float space;				//余白
	
	private float spaceHeight;	//高さ用の幅
	
	private float offsetX;				//画面外処理用
	private float offsetY;				//画面外処理用
	
	private float rateX;					//比（ 幅 / 現在の画面の幅 ）
	private float rateY;					//比（ 高さ / 現在の画面の高さ ）
	
	private float scaleX;					//ギミック用のスケール比
	private float scaleY;					//ギミック用のスケール比

	/// <summary>
	/// GetBlockIndex measures from _startPos and divides by _startSize, so both must hold the grid
	/// origin and cell size before any press.
	/// </summary>
	public static Vector3 _startPos;
	public static float _startSize = 0;
	
	float ratio = (float)Screen.width / (float)Screen.height;

	
	void OnDrag( Vector2 delta ){
		if (ManagerBlock.instanse._selectBlock != null) {
			if (ManagerBlock._failType == GameFailType.eMove) {
				// In move-limited games the real delta is passed only during input. Otherwise a
				// zero delta is sent, except in battle mode, where nothing is sent.
				if( ManagerBlock.instanse.subState == SubState.eInput ){
					ManagerBlock.instanse._selectBlock.BlockDrag (delta);
				}else{
					if( ManagerBlock._clearType != GameClearType.BATTLE_MODE){
						ManagerBlock.instanse._selectBlock.BlockDrag (Vector2.zero);
					}
				}
			} else if (ManagerBlock._failType == GameFailType.eTimer) {
				ManagerBlock.instanse._selectBlock.BlockDrag (delta);
			}
		}
	}
	
	void OnPress( bool isPressed ){
		// Presses are ignored outside play, when no moves remain, or once the time-bomb failure is
		// set.
		if (ManagerGame.State != GameState.ePlay || Global._moveCount.Value == 0 || ManagerGame.instanse.stageFailTimeBomb) {
			return;
		}
		if(isPressed == true) {
			Pos blockIndex = GetBlockIndex();
			Block block =  GetBlock(blockIndex.x,blockIndex.y);

			if (ManagerUseItem.instance != null && !ManagerUseItem.instance.used) {
				if (block != null && ManagerBlock.instanse.CheckNormalBlock (block.Type) && block.Item == 0) {
					// Relocation ignores the tapped piece and passes the first entry of
					// Block._listBlock. It fires on a plain normal piece or an empty cell, while
					// battle resurrection never fires from a tap.
					if (ManagerUseItem.instance._useItemType == TypeGameItem.RELOCATION) {
						ManagerUseItem.instance.UseItem(Block._listBlock[0]);
					} else if (ManagerUseItem.instance._useItemType != TypeGameItem.BATTLE_RESURRECTION) {
						ManagerUseItem.instance.UseItem (block);
					}
				} else if (block == null && ManagerUseItem.instance._useItemType == TypeGameItem.RELOCATION) {
					ManagerUseItem.instance.UseItem(Block._listBlock[0]);
				}
			} else {
				if (block != null) {
					block._dragDelta = Vector2.zero;
					block._actionCantMove = 0;
					// A piece is selected only when switching is allowed and no piece is selected
					// yet.
					if (ManagerBlock.instanse.CanBlockSwitch () && ManagerBlock.instanse._selectBlock == null) {
						ManagerBlock.instanse._selectBlock = block;	//ブロック選択
					}
				}
			}
		} else {
			if( ManagerBlock.instanse._selectBlock != null && ManagerBlock.instanse._selectBlock.State == BlockState.eNormal ){
				ManagerBlock.instanse._selectBlock._turnHeadTimer = 0;
			}
			ManagerBlock.instanse._selectBlock = null;	//選択解除
		}
	}


	private Pos GetBlockIndex(){
		Vector3 clickPosition = Input.mousePosition;	//マウスの位置取得
		Vector3 targetPosition = ManagerBlock.instanse._groundMoveTransform.GetComponent<Camera>().ScreenToWorldPoint(clickPosition)-_startPos;
		
		// Cells are centred on multiples of _startSize from _startPos. With size 80, x 100 gives
		// floor(140/80) = 1, and y -100 gives -floor(-60/80) = 1.
		int _x = Mathf.FloorToInt((targetPosition.x + _startSize*0.5f)/ _startSize );
		// World y points up while rows count down, so the row is negated.
		int _y = -Mathf.FloorToInt((targetPosition.y + _startSize*0.5f)/ _startSize );
		       
		return new Pos (_x, _y);
	}

	private Block GetBlock( int in_offsetX,int in_offsetY ){
		// Returns null both for a cell with no piece and whenever GetBlockBack yields no cell.
		if (ManagerBlock.GetBlockBack (in_offsetX, in_offsetY) != null && ManagerBlock.GetBlockBack (in_offsetX, in_offsetY)._objBlock != null) {
			return ManagerBlock.GetBlockBack (in_offsetX, in_offsetY)._objBlock;
				} else {
			return null;
				}
	}

}
