/*
 * Keeps only picture ids that are in the player's collection and were not obtained as CUSTOM; null
 * or empty lists come back unchanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using LitJson;

public partial class GameModel {
	public List<int> FilterMyCustomPicture(List<int> lstPictureId) {
		if (lstPictureId == null || lstPictureId.Count < 1)
			return lstPictureId;

		return lstPictureId.Where(id => _dictMyPictures.ContainsKey(id) && _dictMyPictures[id].from != ACHIEVE_TYPE.CUSTOM).ToList();
	}
}
