/*
 * Plain data for stunt scoring: a Sequence holds Combos, and each Combo holds Tricks that DoTrick,
 * DoGap and FinishTrick create, extend or close.
 */
using System.Collections.Generic;

public class Trick {
	public string trickString = string.Empty;
	
	public TrickType trickType;
	public float amount;
	public bool done;
	public int score;
}

public class Combo {
	public int score;
	
	public List<Trick> tricks = new List<Trick>();
	
	public void DoTrick(TrickType type) {
		DoTrick(type, 0);
	}
		
	public void DoTrick(TrickType type, float amount) {
		// Extends the first unfinished trick of the same type, so two calls with amount 90 give
		// one trick with amount 180.
		foreach(Trick trick in tricks){
			if(trick.trickType == type && !trick.done){
				trick.amount += amount;
				return;
			}
		}
		
		//otherwise, add trick
		Trick newTrick = new Trick();
		newTrick.trickType = type;
		tricks.Add(newTrick);
		//add instant trick flag
		foreach(TrickType checkType in VehicleStunting.instantTricks){
			if(checkType == type){
				newTrick.done = true;
			}
		}
	}
	
	public void DoGap(string name, float amount){
		//add gap
		Trick newTrick = new Trick();
		newTrick.trickType = TrickType.Gap;
		newTrick.score = (int)amount;
		newTrick.trickString = "[00C3FF]"+Language.Get(name,"Gaps")+"[-]";
		tricks.Add(newTrick);
	}
	
	public void FinishTrick(TrickType type) {
		foreach(Trick trick in tricks){
			if(trick.trickType == type){
				trick.done = true;
			}
		}
	}
}

public class Sequence {
	public int score;
	public List<Combo> combos = new List<Combo>();
}
