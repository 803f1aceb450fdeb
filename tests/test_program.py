import os, pty, select, signal
from pathlib import Path

DLL = Path(__file__).parents[1] / "src/bin/Debug/net10.0/ConsoleApp1.dll"


def run(cwd, keys, *args, env={}):
    pid, fd = pty.fork()
    if pid == 0:
        os.chdir(cwd)
        os.execvpe("dotnet", ["dotnet", str(DLL), *args], {**os.environ, **env})
    out, sent = b"", 0
    while select.select([fd], [], [], 20)[0]:
        try:
            out += os.read(fd, 1024)
        except OSError:
            break
        if sent < len(keys) and out.count(b"key to quit") > sent:
            os.write(fd, keys[sent].encode())
            sent += 1
    else:
        os.kill(pid, signal.SIGKILL)
    return out.decode(), os.waitpid(pid, 0)[1]


def test_echo_and_quit(tmp_path):
    out, status = run(tmp_path, "n", "one", "two")
    assert "one\r\ntwo\r\nPress y/Y to update, or any key to quit:" in out
    assert status == 0 and "update!" not in out and not any(tmp_path.iterdir())
