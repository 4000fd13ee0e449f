// Fields of a villager's talk record, in the order the script reads them back; len is their count.
public enum villager_talk_local_stat
{
	v_unq,
	prog,
	chpt,
	time,
	kind,
	snum,
	s_id,
	mv_f,
	len,
}
