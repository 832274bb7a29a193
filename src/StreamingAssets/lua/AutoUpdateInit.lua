-- Boot script: GameEngine requires it first (LuaCrypt encrypts it at build time). Plainest working
-- form: it defines the globals GameEngine binds, printing what they receive, and runs the version
-- check, printing each status; when the check ends it asks the host to quit.

function update(dt)
end

function OnTouchPress(x, y, z, hited)
	print("OnTouchPress", x, y, z, hited)
end

function OnTouchMove(x, y, z, hited)
	print("OnTouchMove", x, y, z, hited)
end

function OnTouchHold(x, y, z, hited)
	print("OnTouchHold", x, y, z, hited)
end

function OnTouchRelease(x, y, z, hited)
	print("OnTouchRelease", x, y, z, hited)
end

function GetText(key)
	print("GetText", key)
	return key
end

function OnBackKey()
	print("OnBackKey")
end

function OnNetworkMsg(msg, code, isReconnect)
	print("OnNetworkMsg", msg, code, isReconnect)
end

local progress = { checkFileMD5 = true, downLoadFile = true }

local engine = CS.UnityEngine.GameObject.Find("Game"):GetComponent(typeof(CS.GameEngine))
engine:BeginCheckVersion(function(status, a, b)
	print("CheckVersion", status, a, b)
	if not progress[status] then
		CS.UnityEngine.Host.Quit()
	end
end)
