 /// <summary>
 /// Void callback signature receiving a GachaManager.GachaState and an int named ano.
 /// </summary>
 public delegate void OnDoneAnimalSummon(GachaManager.GachaState state, int ano);
