/*
 * Three achievement kinds, each counting one EventManager gameplay event toward threshold and, on
 * reaching it, marking itself completed, raising the achievement-complete event and unsubscribing.
 * The two special-gem kinds zero value whenever listening starts, so earlier progress, saved or
 * not, is dropped when Start arms them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class AchivCreateSpecialBlow : AchivementBase{
	public List<GemRenderer.POWER> powersCheck = new List<GemRenderer.POWER>();

	public AchivCreateSpecialBlow(){}

	public override void StartListening() { 
		value = 0;
		base.StartListening();

		EventManager.OnGameplayEvent_SpecialBlowCreated += OnEventTrigger;
	}

	void OnEventTrigger(GameLogic gameLogic, SpecialCreatedArgs eventArgs) {
		if (!isCompleted){
			// NONE never counts; an empty powersCheck accepts every other power, otherwise only
			// listed powers count.
			if (eventArgs.power != GemRenderer.POWER.NONE && (powersCheck.Count <= 0 || powersCheck.Contains(eventArgs.power))){
				value++;

				// With threshold 3 and an empty powersCheck, the third non-NONE special completes
				// it and detaches the handler.
				if (value >= threshold){
					isCompleted = true;

					EventManager.Trigger_AchievementCompleteEvent(this);

					EventManager.OnGameplayEvent_SpecialBlowCreated -= OnEventTrigger;
				}
			}
		}else{
			// A handler still attached after completion, such as after save data sets isCompleted,
			// removes itself on the next event without counting.
			EventManager.OnGameplayEvent_SpecialBlowCreated -= OnEventTrigger;
		}
	}

	public override void Reset(){ 
		base.Reset();
		value = 0;
	}
}

[System.Serializable]
public class AchivCreateSpecials : AchivementBase{
	public List<GemRenderer.POWER> powersCheck = new List<GemRenderer.POWER>();

	public AchivCreateSpecials(){}

	public override void StartListening() { 
		value = 0;
		base.StartListening();

		EventManager.OnGameplayEvent_SpecialCreated += OnEventTrigger;
	}

	void OnEventTrigger(GameLogic gameLogic, SpecialCreatedArgs eventArgs) {
		if (!isCompleted){
			if (eventArgs.power != GemRenderer.POWER.NONE && (powersCheck.Count <= 0 || powersCheck.Contains(eventArgs.power))){
				value++;

				if (value >= threshold){
					isCompleted = true;

					EventManager.Trigger_AchievementCompleteEvent(this);

					EventManager.OnGameplayEvent_SpecialCreated -= OnEventTrigger;
				}
			}
		}else{
			EventManager.OnGameplayEvent_SpecialCreated -= OnEventTrigger;
		}
	}

	public override void Reset(){ 
		base.Reset();
		value = 0;
	}
}


[System.Serializable]
public class AchivDestroyMapByOwls : AchivementBase{
	public AchivDestroyMapByOwls(){}

	public override void StartListening() { 
		base.StartListening();

		EventManager.OnGameplayEvent_RemoveMoreOvls += OnEventTrigger;
	}

	void OnEventTrigger(GameLogic gameLogic, RemoveMoreOvlsArgs eventArgs) {
		if (!isCompleted){
			// Every raise adds one, whatever the event arguments hold.
			value++;

			if (value >= threshold){
				isCompleted = true;

				EventManager.Trigger_AchievementCompleteEvent(this);

				EventManager.OnGameplayEvent_RemoveMoreOvls -= OnEventTrigger;
			}
		}else{
			EventManager.OnGameplayEvent_RemoveMoreOvls -= OnEventTrigger;
		}
	}
}
