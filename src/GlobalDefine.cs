namespace GlobalDefine_Space {
}
