import os, pty, select, socket, subprocess, time
from pathlib import Path
import pytest

ROOT = Path(__file__).parents[1]
DLL = ROOT / "src/bin/Debug/net10.0/ConsoleApp1.dll"
TARGET = "C:/_GIT/MVC/ConsoleApp1/bin/Debug"


def run(cwd, keys, *args, env={}):
    pid, fd = pty.fork()
    if pid == 0:
        os.chdir(cwd)
        os.execvpe("dotnet", ["dotnet", str(DLL), *args], os.environ | env)
    out, sent = b"", 0
    while select.select([fd], [], [], 20)[0]:
        try:
            out += os.read(fd, 1024)
        except OSError:
            break
        if out.count(b"key to quit") > sent < len(keys):
            os.write(fd, keys[sent].encode())
            sent += 1
    else:
        os.kill(pid, 9)
    return out.decode(), os.waitpid(pid, 0)[1]


@pytest.fixture
def proxy(tmp_path):
    (tmp_path / "daldavan.txt").write_text("v2")
    port = socket.create_server(("127.0.0.1", 0)).getsockname()[1]
    server = subprocess.Popen(["python3", ROOT / "stubs/update_server.py", str(port), tmp_path])
    for _ in range(50):
        if not socket.socket().connect_ex(("127.0.0.1", port)):
            break
        time.sleep(0.1)
    yield {"http_proxy": f"http://127.0.0.1:{port}"}
    server.kill()


def test_echo_and_quit(tmp_path):
    out, status = run(tmp_path, "n", "one", "two")
    assert "one\r\ntwo\r\nPress y/Y to update, or any key to quit:" in out
    assert status == 0 and "update!" not in out and not any(tmp_path.iterdir())


def test_update(tmp_path, proxy):
    (tmp_path / TARGET).mkdir(parents=True)
    out, status = run(tmp_path, "yx", env=proxy)
    assert (tmp_path / TARGET / "daldavan.txt").read_text() == "v2"
    assert "update! Press any key to quit" in out and status == 0


def test_failed_download(tmp_path, proxy):
    out, status = run(tmp_path, "Yx", env=proxy)
    assert out.index("WebException") < out.index("update!") and status == 0
