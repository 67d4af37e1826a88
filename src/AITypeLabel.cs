using UnityEngine;
//--------------------------------------------------------------------------
//! @file
//! @brief AIラベルファイル
//--------------------------------------------------------------------------
//! AIラベル
//! @note Property eAITypeLabel
//--------------------------------------------------------------------------
public enum AITypeLabel{
//! NONE
	NONE, 	//!< NONE 
//! ASSAULT
	ASSAULT, 	//!< ASSAULT 
//! TANK
	TANK, 	//!< TANK 
//! RANGER
	RANGER, 	//!< RANGER 
//! SUPPORTER
	SUPPORTER, 	//!< SUPPORTER 
//! JUMMER
	JUMMER, 	//!< JUMMER 
//! BALANCER
	BALANCER, 	//!< BALANCER 
//! STRIKER
	STRIKER, 	//!< STRIKER 
//! HEALER
	HEALER, 	//!< HEALER 
//! CONTROLLER
	CONTROLLER, 	//!< CONTROLLER 
	/// <summary>
	/// Num sits after the last label, so it equals the label count: 10, counting NONE. New labels
	/// go above it.
	/// </summary>
	Num	
};
