/*
 * Binds the generic list base to two types and adds no members.
 */
using UnityEngine;
public class BWUIPlayerEmailList : BWUIMultiplexingList<EamilInfoBase, Mail>
{
}
